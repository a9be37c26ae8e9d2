using UnityEngine;

public class Hacky : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Forces flat ambient light at runtime, with one gray for every ambient colour, replacing
        // the scene's lighting settings.
        RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Flat;
        RenderSettings.ambientLight = new Color(0.58f, 0.59f, 0.62f);
        RenderSettings.ambientSkyColor = new Color(0.58f, 0.59f, 0.62f);
        RenderSettings.ambientGroundColor = new Color(0.58f, 0.59f, 0.62f);
        RenderSettings.ambientEquatorColor = new Color(0.58f, 0.59f, 0.62f);
    }


    // Update is called once per frame
    void Update()
    {
       
    }
}
