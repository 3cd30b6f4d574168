// Stand-in for the outline package's camera effect (cakeslice.OutlineEffect), compiled with the
// project's cakeslice files: keeps the outlines registered with it and applies lineColor0 to its
// outline material. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace cakeslice
{
    public class OutlineEffect : MonoBehaviour
    {
        public readonly List<Outline> outlines = new List<Outline>();
        public Color lineColor0 = Color.red;
        public Material outlineMaterial = new Material();

        public void AddOutline(Outline outline)
        {
            if (!outlines.Contains(outline))
            {
                outlines.Add(outline);
            }
        }

        public void RemoveOutline(Outline outline)
        {
            outlines.Remove(outline);
        }

        public void UpdateMaterialsPublicProperties()
        {
            outlineMaterial.color = lineColor0;
        }
    }
}
