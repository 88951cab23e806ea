/*
 * Scrolls the texture and cycles the color of one material on this object's renderer every frame.
 * LateUpdate accumulates a UV offset and a blend factor from game time, then writes both to the
 * material at materialIndex, setting _Emission and _TintColor too when the shader has them.
 * Nothing is written while the renderer is disabled, though the offset keeps moving.
 */
using UnityEngine;

public class AnimatedUVs : MonoBehaviour {
    public int materialIndex = 0;
    public Vector2 uvAnimationRate = new Vector2(1.0f, 0.0f);
    public string textureName = "_MainTex";
    public Color colorStart = Color.white;
    public Color colorEnd = Color.green;

    Vector2 uvOffset = Vector2.zero;
    public float colorChangeDuration = 1.0f;

 
     
    void LateUpdate() {
      
        uvOffset -= (uvAnimationRate * Time.deltaTime);
        // PingPong runs from 0 up to the duration and back, so dividing gives 0 to 1; with a 1
        // second duration, time 1.5 gives 0.5.
        float colorLerp = Mathf.PingPong(Time.time, colorChangeDuration) / colorChangeDuration;

        if (GetComponent<Renderer>().enabled) {
             
            GetComponent<Renderer>().materials[materialIndex].SetTextureOffset(textureName, uvOffset);
            GetComponent<Renderer>().materials[materialIndex].color = Color.Lerp(colorStart, colorEnd, colorLerp);

            if (GetComponent<Renderer>().materials[materialIndex].HasProperty("_Emission")) {
                GetComponent<Renderer>().materials[materialIndex].SetColor("_Emission", Color.Lerp(colorStart, colorEnd, colorLerp));
            }

            if (GetComponent<Renderer>().materials[materialIndex].HasProperty("_TintColor")) {
				GetComponent<Renderer>().materials[materialIndex].SetColor("_TintColor", Color.Lerp(colorStart, colorEnd, colorLerp));
            }
        }
    }
}
