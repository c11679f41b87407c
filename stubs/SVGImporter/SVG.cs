// Stand-in for the SVG Importer plugin (namespace SVGImporter): an SVG asset, a renderer and a UI image holding
// plain state only; nothing is drawn.
using UnityEngine;

namespace SVGImporter
{
    public class SVGAsset : ScriptableObject { }

    // A Renderer, so GetComponent<Renderer>() finds it (enabled, sortingOrder).
    public class SVGRenderer : Renderer
    {
        public SVGAsset vectorGraphics;
        public Color color = Color.white;
    }

    public class SVGImage : Behaviour
    {
        public SVGAsset vectorGraphics;
        public Color color = Color.white;
    }
}
