/*
 * Copies per-layer cull distances from CameraConfig into this camera's 32-slot layerCullDistances
 * array at start.
 */
using Velnotia.Config;
using System.Collections.Generic;
using UnityEngine;

public class HomeCameraConfig : MonoBehaviour
{
    List<LayerCullDistance> LayerSettings;

    public HomeCameraConfig() { }
    void Start()
    {
        LayerSettings = CameraConfig.LayerSettings;
        Camera cam = GetComponent<Camera>();

        // Layers with no entry stay 0, which Unity treats as the camera's far clip plane; a
        // repeated layer keeps its last distance.
        float[] distances = new float[32];
        foreach (var item in LayerSettings)
        {
            distances[item.Layer.LayerIndex] = item.Distance;
        }

        cam.layerCullDistances = distances;
    }
}
