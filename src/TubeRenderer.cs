/*
 * Builds a tube mesh along a curve between two anchor transforms, in edit mode as well as in play
 * mode. The centerline comes from Vector3Extensions.BezierLerp, with bend points pushed
 * bendFromAnchorDist along each anchor's forward axis. A ring of vertices surrounds each
 * centerline point, and neighbouring rings are joined by quads. Update rebuilds the mesh only on
 * every updateEveryFrames-th frame while the renderer is visible.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[ExecuteInEditMode]
public class TubeRenderer : MonoBehaviour
{
    [SerializeField]
    private Transform anchorA;
    [SerializeField]
    private Transform anchorB;
    [SerializeField]
    private float radius = 0.02f;
    [SerializeField]
    private int resolution = 20;
    [SerializeField]
    private int segmentResolution = 10;
    [SerializeField]
    private float bendFromAnchorDist = 0.6f;
    [SerializeField]
    private int updateEveryFrames = 4;

    private Mesh resultMesh = null;
    private MeshRenderer meshRenderer;

    private void Start()
    {
        meshRenderer = GetComponent<MeshRenderer>() ?? gameObject.AddComponent<MeshRenderer>();
        meshRenderer.allowOcclusionWhenDynamic = false;
    }

    private void Update()
    {
        // With updateEveryFrames set to 4, a redraw happens only on frames 0, 4, 8 and so on, and
        // only while the renderer is visible.
        bool isVisible = meshRenderer.isVisible && (Time.frameCount % updateEveryFrames == 0);
        if (meshRenderer == null || isVisible)
        {
            Draw();
        }
    }

    public void Draw() => Draw(anchorA, anchorB, resolution);

    public void Draw(Transform anchorA, Transform anchorB, int resolution)
    {
        // The mesh is created lazily and handed to the MeshFilter even when an anchor is missing.
        if (resultMesh == null)
        {
            resultMesh = new Mesh();
            resultMesh.name = "Tube";
            resultMesh.MarkDynamic();
            GetComponent<MeshFilter>().sharedMesh = resultMesh;
        }

        if (anchorA == null || anchorB == null)
            return;

        // Takes resolution+1 samples with t running from 0 to 1, so a resolution of 20 gives 21
        // points at t steps of 0.05.
        Vector3[] middlePoints = new Vector3[resolution + 1];
        Vector3 bendPointA = anchorA.position + anchorA.transform.forward * bendFromAnchorDist;
        Vector3 bendPointB = anchorB.position + anchorB.transform.forward * bendFromAnchorDist;

        for (int i = 0; i <= resolution; i++)
        {
            middlePoints[i] = Vector3Extensions.BezierLerp(anchorA.position, bendPointA, anchorB.position, bendPointB, ((float)i) / ((float)resolution));
        }

        Vector3[] resultVertices = new Vector3[middlePoints.Length * segmentResolution];
        int[] resultTriangles = new int[6 * segmentResolution * resolution];

        for (int i = 0; i < middlePoints.Length; i++)
        {
            // The tangent is the next point minus the previous one, falling back to the point
            // itself at either end.
            Vector3 lookBackward =
                i == 0 ?
                (middlePoints[i] - transform.position) :
                (middlePoints[i - 1] - transform.position);

            Vector3 lookForward = (i == middlePoints.Length - 1) ?
                (middlePoints[i] - transform.position) :
                (middlePoints[i + 1] - transform.position);

            Vector3 pointPos = middlePoints[i] - transform.position;
            Vector3Extensions.CalculatePerpedicularVectors((lookForward - lookBackward).normalized, pointPos, out Vector3 firstP, out Vector3 secondP);

            // The first segmentResolution-1 vertices are spaced evenly around the ring, and the
            // last repeats angle 0 to close the ring. A segmentResolution of 10 gives 9 angles 40
            // degrees apart plus the repeat.
            for (int j = 0; j < segmentResolution - 1; j++)
            {
                float angle = j * Mathf.PI * 2 / (segmentResolution - 1);
                // Positions are taken relative to the object and turned into local space with
                // InverseTransformDirection, which undoes rotation but not scale.
                resultVertices[i * segmentResolution + j] = transform.InverseTransformDirection(pointPos + firstP * radius * Mathf.Sin(angle) + secondP * radius * Mathf.Cos(angle));
            }

            resultVertices[(i + 1) * segmentResolution - 1] = transform.InverseTransformDirection(pointPos + firstP * radius * Mathf.Sin(0) + secondP * radius * Mathf.Cos(0));
        }

        // Each pass joins vertices i and i+1 to the same pair on the next ring as two triangles.
        // With resolution 20 and segmentResolution 10 there are 210 vertices, 1200 indices and 199
        // passes, so the last six indices keep their default value of 0.
        for (int i = 0; i < resultVertices.Length - segmentResolution - 1; i++)
        {
            resultTriangles[6 * i + 0] = i;
            resultTriangles[6 * i + 1] = i + 1;
            resultTriangles[6 * i + 2] = i + segmentResolution;

            resultTriangles[6 * i + 3] = i + 1;
            resultTriangles[6 * i + 4] = i + 1 + segmentResolution;
            resultTriangles[6 * i + 5] = i + segmentResolution;
        }

        // Changing vertex count on a mesh that still holds triangles for the old count would be
        // rejected, so the old mesh is destroyed, a new one built and the call retried.
        if (resultMesh.vertices.Length != 0 && resultMesh.vertices.Length != resultVertices.Length)
        {
            DestroyImmediate(resultMesh);
            resultMesh = null;
            Draw(anchorA, anchorB, resolution);
            return;
        }

        resultMesh.vertices = resultVertices;
        resultMesh.triangles = resultTriangles;
        resultMesh.RecalculateNormals();
    }
}
