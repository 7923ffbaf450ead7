/*
 * Parses a string into enum T by member name, ignoring case.
 */
using System;

public class Util 
{
    public static T ParseEnum<T>(string value)
    {
        return (T) Enum.Parse(typeof(T), value, true);
    }
}
