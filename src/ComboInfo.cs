/*
 * Shows a floating "x" and chain count at a world point, pulsing its scale over one second before
 * hiding itself.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class ComboInfo : MonoBehaviour
{
    public TextMeshPro textMesh;

    void Start()
    {
        gameObject.SetActive(false);
    }
    
    public void SetCombo(int combo, Vector2 position)
    {
        gameObject.SetActive(true);
        // Stopping running coroutines lets a new combo restart the pulse instead of two animations
        // fighting over scale.
        StopAllCoroutines();
        
        string comboInfo = "x" + combo;
        textMesh.text = comboInfo;
        transform.position = new Vector3(position.x, position.y, -1f);
        transform.localScale = Vector3.one;
        
        StartCoroutine(Animate());
    }

    IEnumerator Animate()
    {
        float maxTime = 1;
        float time = maxTime;
        while (time > 0)
        {
            time -= Time.deltaTime;
            if (time < 0) time = 0;
            // Scale starts at 0.1, peaks at 0.25 halfway, then returns to 0.1.
            float m = 0.1f + 0.15f * Mathf.Sin(Mathf.PI *(time / maxTime));
            transform.localScale = new Vector3(m, m, m);
            yield return null;
        }
        
        gameObject.SetActive(false);
    }
}
