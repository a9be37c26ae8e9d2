/*
 * Static helpers for vector snapping and angles, Bresenham line points, range mapping, persistent
 * folders, binary file serialization, child cleanup and wall cubes. CutHoleInCube splits a wall
 * built by SetCubeByPoints into new cubes around an opening via CreateCube.
 * SetStandardMaterialMode switches a Standard-shader material between rendering modes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Class with utility functions and static data
/// </summary>
public static class Utils
{
    public enum BlendMode
    {
        Opaque,
        Cutout,
        Fade,
        Transparent
    }

    /// <summary>
    /// Calculates the full 360 degree angle between from and to around a specific rotational axis
    /// </summary>
    public static float Angle360(Vector3 from, Vector3 to, Vector3 right)
    {
        float angle = Vector3.Angle(from, to);
        // Vector3.Angle is unsigned, so the right axis picks the side: from forward to left is 90,
        // but left lies more than 90 from right, giving 270.
        return (Vector3.Angle(right, to) > 90f) ? 360 - angle : angle;
    }

    /// <summary>
    /// Snaps a 3D vector to e specific grid
    /// </summary>
    public static Vector3 SnapVectorToGrid(Vector3 target, float gridStep)
    {
        Vector3 snapped = new Vector3();
        // Each axis rounds to the nearest multiple: x 1.26 with step 0.5 gives 2.52, rounded to 3,
        // so 1.5; halves round to even under Mathf.Round.
        snapped.x = Mathf.Round(target.x / gridStep) * gridStep;
        snapped.y = Mathf.Round(target.y / gridStep) * gridStep;
        snapped.z = Mathf.Round(target.z / gridStep) * gridStep;
        return snapped;
    }

    /// <summary>
    /// Snaps a 3D vector to be one of cardinal directions
    /// </summary>
    public static Vector3 SnapVectorToCardinalAngle(Vector3 target)
    {
        float absX = Mathf.Abs(target.x);
        float absY = Mathf.Abs(target.y);
        float absZ = Mathf.Abs(target.z);

        // Strict comparisons send ties to z, so (1, 1, 0) becomes (0, 0, 0).
        if(absX > absY && absX > absZ)
        {
            return new Vector3(target.x, 0, 0);
        }
        else if(absY > absX && absY > absZ)
        {
            return new Vector3(0, target.y, 0);
        }
        else
        {
            return new Vector3(0, 0, target.z);
        }

    }

    /// <summary>
    /// Bresenham's algorithm for getting a line of points between points
    /// </summary>
    public static IEnumerable<Vector2Int> GetPointsOnLine(Vector2Int start, Vector2Int end)
    {
        // A steep line is transposed so x is always the axis stepped by one; the yield swaps the
        // coordinates back.
        bool steep = Mathf.Abs(end.y - start.y) > Mathf.Abs(end.x - start.x);
        if (steep)
        {
            int t;
            t = start.x; // swap x and y
            start.x = start.y;
            start.y = t;
            t = end.x;
            end.x = end.y;
            end.y = t;
        }
        // Ends are swapped so x increases, so points come out from the lower-x end, not
        // necessarily from start.
        if (start.x > end.x)
        {
            int t;
            t = start.x; // swap x-s
            start.x = end.x;
            end.x = t;
            t = start.y; // swap y-s
            start.y = end.y;
            end.y = t;
        }
        int dx = end.x - start.x;
        int dy = Mathf.Abs(end.y - start.y);
        // For (0,0) to (4,2): dx 4, dy 2 and error starts at 2, and the loop yields (0,0), (1,0),
        // (2,1), (3,1), (4,2), both ends included.
        int error = dx / 2;
        int ystep = (start.y < end.y) ? 1 : -1;
        int y = start.y;
        for (int x = start.x; x <= end.x; x++)
        {
            yield return new Vector2Int((steep ? y : x), (steep ? x : y));
            error -= dy;
            if (error < 0)
            {
                y += ystep;
                error += dx;
            }
        }
    }

    public static float Map(float value, float fromStart, float fromEnd, float toStart, float toEnd)
    {
        // Both lerps clamp: 5 in 0..10 maps to 150 in 100..200, and 15 maps to 200, not 250.
        return Mathf.Lerp(toStart, toEnd, Mathf.InverseLerp(fromStart, fromEnd, value));
    }

    /// <summary>
    /// Returns the folder path under persistentDataPath, creating the folder if absent, with
    /// file_name appended; the default empty name leaves the folder path itself.
    /// </summary>
    public static string GetOrCreatePersistentDirectory(string directory_name, string file_name = "")
    {
        string absolutePath = Path.Combine(Application.persistentDataPath, directory_name);

        if(!Directory.Exists(absolutePath))
        {
            Directory.CreateDirectory(absolutePath);
        }

        return Path.Combine(absolutePath, file_name);
    }

    /// <summary>
    /// Damps each Euler component separately with wraparound at 360; currentVelocity must be kept
    /// between calls, as each call updates it through ref.
    /// </summary>
    public static Vector3 SmoothDampAngle(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime, float maxSpeed = Mathf.Infinity)
    {
        Vector3 result = new Vector3();
        result.x = Mathf.SmoothDampAngle(current.x, target.x, ref currentVelocity.x, smoothTime, maxSpeed);
        result.y = Mathf.SmoothDampAngle(current.y, target.y, ref currentVelocity.y, smoothTime, maxSpeed);
        result.z = Mathf.SmoothDampAngle(current.z, target.z, ref currentVelocity.z, smoothTime, maxSpeed);

        return result;
    }

    public static void Serialize<T>(T obj, string file_path) where T : class
    {
        // FileMode.Create overwrites an existing file; BinaryFormatter throws for types not marked
        // serializable.
        using(FileStream stream = new FileStream(file_path, FileMode.Create))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(stream, obj);

            stream.Close();
        }
    }

    public static T Deserialize<T>(string file_path) where T : class
    {
        // A missing file makes FileMode.Open throw; a stored object of another type comes back as
        // null through as.
        T data = null;
        using(FileStream stream = new FileStream(file_path, FileMode.Open))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            data = formatter.Deserialize(stream) as T;

            stream.Close();
        }

        return data;
    }

    public static void DestroyAllChildren(Transform transform, bool include_inactive = false)
    {
        // Only children whose own activeSelf is set are destroyed unless include_inactive is true;
        // Destroy takes effect at the end of the frame.
        for(int i = transform.childCount - 1; i >= 0; i--)
        {
            var child = transform.GetChild(i).gameObject;
            if(child.activeSelf == true || include_inactive == true)
            {
                GameObject.Destroy(child);
            }
        }
    }

    /// <summary>
    /// Stretches a unit cube into a wall from A to B: 0.1 thick, height tall, length on local z. A
    /// (0,0,0) and B (4,0,0) give scale (0.1, 2.5, 4), position (2, 1.25, 0) and forward +x.
    /// </summary>
    public static void SetCubeByPoints(GameObject target, Vector3 PointA, Vector3 PointB, float height = 2.5f)
    {
        var scale = new Vector3(0.1f, height, 0.1f);
        var position = PointA;

        var diff = (PointB - PointA);
        float dist = diff.magnitude;
        // Coinciding points keep depth 0.1, sit centered on PointA without the height lift, and
        // keep their rotation.
        if (dist > 0)
        {
            scale.z = Mathf.Max(dist, 0.01f);
            position = PointA + diff * 0.5f;
            position.y += scale.y * 0.5f;

            target.transform.forward = diff.normalized;
        }

        target.transform.localPosition = position;
        target.transform.localScale = scale;
        target.SetActive(true);
    }

    /// <summary>
    /// Replaces a wall cube with pieces around an opening centered at centerPoint, width wide and
    /// height tall from centerPoint.y up. It hides the original and returns the new cubes.
    /// </summary>
    public static List<GameObject> CutHoleInCube(GameObject cube, Vector3 centerPoint, float width, float height = 0f)
    {
        // Local z spans the cube's length as SetCubeByPoints builds it, so these are the bottom
        // centers of its two ends.
        var pointA = cube.transform.TransformPoint(new Vector3(0, -0.5f, -0.5f));
        var pointB = cube.transform.TransformPoint(new Vector3(0, -0.5f, 0.5f));

        // TransformDirection ignores scale, so width is in world units along the wall.
        var pointAOnLine = new Vector3(centerPoint.x, 0, centerPoint.z) - cube.transform.TransformDirection(new Vector3(0, 0, width/2f));
        var pointBOnLine = new Vector3(centerPoint.x, 0, centerPoint.z) + cube.transform.TransformDirection(new Vector3(0, 0, width / 2f));

        List<GameObject> createdCubes = new List<GameObject>();

        // Side pieces run from each wall end to the nearer edge of the opening.
        createdCubes.Add(CreateCube(pointA, pointAOnLine));
        createdCubes.Add(CreateCube(pointBOnLine, pointB));

        // A sill fills the space below the opening when it starts above 0.01.
        if(centerPoint.y > 0.01f)
        {
            createdCubes.Add(CreateCube(pointAOnLine, pointBOnLine, centerPoint.y));
        }

        if(height > 0)
        {
            var upperLineOffset = new Vector3(0, height + centerPoint.y, 0);
            var upperLinePointA = pointAOnLine + upperLineOffset;
            var upperLinePointB = pointBOnLine + upperLineOffset;

            // The lintel spans from the opening's top to 2.5: centerPoint.y 1 and height 1.2 give
            // a 0.3-tall piece starting at 2.2.
            createdCubes.Add(CreateCube(upperLinePointA, upperLinePointB, 2.5f - upperLineOffset.y));
        }

        cube.gameObject.SetActive(false);

        return createdCubes;
    }

    public static GameObject CreateCube(Vector3 PointA, Vector3 PointB, float height = 2.5f)
    {
        var cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
        cube.GetComponent<Renderer>().sharedMaterial = Materials.Walls;
        SetCubeByPoints(cube, PointA, PointB, height);

        return cube;
    }

    /// <summary>
    /// Sets the blend factors, depth writes, shader keywords and render queue that a
    /// Standard-shader material needs for the chosen mode.
    /// </summary>
    public static void SetStandardMaterialMode(Material material, BlendMode blendMode)
    {
        switch (blendMode)
        {
            case Utils.BlendMode.Opaque:
                material.SetOverrideTag("RenderType", "");
                material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
                material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.Zero);
                material.SetInt("_ZWrite", 1);
                material.DisableKeyword("_ALPHATEST_ON");
                material.DisableKeyword("_ALPHABLEND_ON");
                material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
                // -1 makes the material use its shader's default queue.
                material.renderQueue = -1;
                break;
            case Utils.BlendMode.Cutout:
                material.SetOverrideTag("RenderType", "TransparentCutout");
                material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
                material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.Zero);
                material.SetInt("_ZWrite", 1);
                material.EnableKeyword("_ALPHATEST_ON");
                material.DisableKeyword("_ALPHABLEND_ON");
                material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
                // 2450 is Unity's AlphaTest queue, drawn after opaque geometry.
                material.renderQueue = 2450;
                break;
            case Utils.BlendMode.Fade:
                material.SetOverrideTag("RenderType", "Transparent");
                material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
                material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
                // Blended modes stop writing depth, and queue 3000 draws them after opaque
                // geometry so what lies behind is already drawn.
                material.SetInt("_ZWrite", 0);
                material.DisableKeyword("_ALPHATEST_ON");
                material.EnableKeyword("_ALPHABLEND_ON");
                material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
                material.renderQueue = 3000;
                break;
            case Utils.BlendMode.Transparent:
                material.SetOverrideTag("RenderType", "Transparent");
                // Transparent uses premultiplied alpha, so the source is added unscaled, unlike
                // Fade's SrcAlpha factor.
                material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
                material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
                material.SetInt("_ZWrite", 0);
                material.DisableKeyword("_ALPHATEST_ON");
                material.DisableKeyword("_ALPHABLEND_ON");
                material.EnableKeyword("_ALPHAPREMULTIPLY_ON");
                material.renderQueue = 3000;
                break;
        }
    }
}
