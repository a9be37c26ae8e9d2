/*
 * Paintable board: Start puts a fresh 512x512 texture on the renderer and makes a small marker
 * cube. Draw projects a brush position onto the board plane, moves the marker there and stamps a
 * disc of pixels at the matching texture spot.
 */
using UnityEngine;

public class WhiteboardCanvas : MonoBehaviour
{
    public MeshRenderer meshRenderer;
    public BoxCollider boxCollider;
    public Vector3 planeNormalInLocal;

    Texture2D texture;

    GameObject cube;

    // Start is called before the first frame update
    void Start()
    {
        texture = new Texture2D(512, 512);
        meshRenderer.material.mainTexture = texture;

        cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
        cube.transform.localScale = Vector3.one * 0.025f;
        cube.GetComponent<Renderer>().sharedMaterial = Materials.Accent;
        Destroy(cube.GetComponent<BoxCollider>());
    }

    public void Draw(Vector3 worldPos, Color color, int radius)
    {
        var localPos = transform.InverseTransformPoint(worldPos);
        // Removing the normal component flattens the point onto the board plane through the local
        // origin.
        localPos = Vector3.ProjectOnPlane(localPos, planeNormalInLocal);
        var newWorldPos = transform.TransformPoint(localPos);

        cube.transform.position = newWorldPos;

        float xMin = boxCollider.size.x * -0.5f;
        float xMax = boxCollider.size.x * 0.5f;
        // Clamped to 0..1: collider width 2 and local x 0.5 give 0.75, which is column 384.
        float inverseLerpX = Mathf.InverseLerp(xMin, xMax, localPos.x);

        float yMin = boxCollider.size.y * -0.5f;
        float yMax = boxCollider.size.y * 0.5f;
        float inverseLerpY = Mathf.InverseLerp(yMin, yMax, localPos.y);

        // radius acts as a diameter: 10 gives halfSize 5 and pixels within 5 of the center; 1
        // gives 0 and paints nothing.
        int halfSize = radius / 2;
        for(int x = -halfSize; x < halfSize; x++)
        {
            for(int y = - halfSize; y < halfSize; y++)
            {
                if(Mathf.Sqrt(x*x + y*y) <= halfSize)
                {
                    texture.SetPixel((int)(texture.width * inverseLerpX) + x, (int)(texture.height * inverseLerpY) + y, color);
                }
            }
        }

        texture.Apply();
    }
}
