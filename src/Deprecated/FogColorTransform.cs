/*
 * Writes newColor into the scene's fog color every frame, in the editor too.
 */
using UnityEngine;
[ExecuteInEditMode]
public class FogColorTransform : MonoBehaviour
{
    public Color newColor = new Color(0.3f, 0.4f, 0.6f, 0.3f);

    private void Update()
    {
        RenderSettings.fogColor = newColor;
    }
}
