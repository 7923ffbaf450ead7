/*
 * Shows a pooled, floating damage number. SetText fills in and colours the text and picks a scale,
 * then tweens the object up and sideways over one second and despawns it when the tween ends.
 * Update keeps it facing the camera that SetText cached.
 */
using System;
using TMPro;
using UnityEngine;

public class DamageTextEffect : MonoBehaviour
{
    [SerializeField]
    private TextMeshPro _textMeshPro;

    private Transform _cameraTransform;
    private Vector3 _startScale;

    private void Awake()
    {
        _startScale = transform.localScale;
    }

    public void SetText(float damage, Color color)
    {
        _textMeshPro.text = damage.ToString("0");
        _textMeshPro.color = color;

        _cameraTransform = Camera.main.transform;
        // A pooled text is used again, so each use starts from the prefab's scale.
        transform.localScale = _startScale;
        // A squared distance under 7 means closer than about 2.65 units; there the text is shrunk
        // to 60% of the prefab scale.
        if ((_cameraTransform.position - transform.position).sqrMagnitude < 7)
        {
            transform.localScale *= 0.6f;
        }
        
        // The text rises 0.5 to 1 unit and shifts up to half a unit either way on x, so repeated
        // hits at one spot end at different places.
        var riseTextDamage = UnityEngine.Random.Range(0.5f, 1);
        var shiftTextDamage = UnityEngine.Random.Range(-0.5f, 0.5f);

        var newTargetPosition = new Vector3(transform.position.x + shiftTextDamage,
            transform.position.y + riseTextDamage, transform.position.z);
        
        LeanTween.move(gameObject, newTargetPosition,1)
            .setEase(LeanTweenType.easeOutQuad)
            .setOnComplete(() =>
        {
            PrefabPoolingSystem.Despawn(gameObject);
        });
    }

    private void Update()
    {
        transform.LookAt(_cameraTransform);
    }
}
