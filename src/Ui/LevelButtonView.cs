/*
 * Inspector references to a level button's parts: button, label, stars image and lock object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ui
{
   public class LevelButtonView : MonoBehaviour
   {
      public Button LevelButton;
      public Text LevelText;
      public Image StarsImage;
      public GameObject LockImage;
   }
}
