/*
 * Drives a day-night cycle each frame: a progress angle rotates this object, sets its Light's
 * intensity, feeds the sky material's _TOD value and samples ambient, fog and sky colors from two
 * gradient textures. Progress advances more slowly while the angle's sine is high, and wraps to
 * zero past 3600.
 */
using UnityEngine;

public class DayNight : MonoBehaviour {

    float progress = 0;
    public Material sky;
    public Texture2D skycol, horizcol;
    Light l;
    Color midColor = new Color(0.4f, 0.4f, 0.4f);

    // Use this for initialization
    void Start () {

        l = GetComponent<Light>();

    }
	
	// Update is called once per frame
	void Update () 
    {
        float calcval = Mathf.Sin(Mathf.PI * progress / 180f);

        // Intensity spans 0.1 at sine -1 to 1.3 at sine 1.
        l.intensity = 0.6f * calcval + 0.7f;

        Vector3 rotation = new Vector3(progress, 45f * Mathf.Pow(Mathf.Cos(Mathf.PI * progress / 180f), 3) + 180, 0);
        transform.eulerAngles = rotation;
        // The step is 0.15 per frame at sine 1 and 0.35 at sine -1.
        progress += 0.25f - 0.1f * calcval;
        if(progress > 3600)
        {
            progress = 0;
        }
        sky.SetFloat("_TOD", progress);

        Color result = skycol.GetPixel(0, (int)(-skycol.height * progress / 360));
        Color hresult = horizcol.GetPixel(0, (int)(-horizcol.height * progress / 360)) * 0.5f;
        RenderSettings.ambientSkyColor = result;
        RenderSettings.ambientEquatorColor = Color.Lerp(Color.Lerp(result, hresult, 0.6f), midColor, 0.2f);
        RenderSettings.ambientGroundColor = hresult;
        RenderSettings.fogColor = result;
        sky.SetColor("_FogColor", result);
    }
}
