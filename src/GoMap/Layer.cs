using UnityEngine;

namespace GoMap
{
    /// <summary>
    /// A map layer's road defaults; renderingOptions override them per kind of road.
    /// </summary>
    [System.Serializable]
    public class Layer
    {
        public RenderingOptions[] renderingOptions = new RenderingOptions[0];
        public float defaultWidth;
        public float distanceFromFloor;
        public Material defaultMaterial;
        public Material defaultOutline;
        public float defaultOutlineWidth;
    }

    /// <summary>
    /// How one kind of road is drawn.
    /// </summary>
    [System.Serializable]
    public class RenderingOptions
    {
        public string kind;
        public float lineWidth;
        public Material material;
        public float distanceFromFloor;
        public Material outlineMaterial;
        public float outlineWidth;
    }
}
