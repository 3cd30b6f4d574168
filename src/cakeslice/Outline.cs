/*
 * Marks its Renderer for outlining by registering with the OutlineEffect on each enabled camera
 * when this component is enabled, and unregistering from them when it is disabled. Awake caches
 * the Renderer that RequireComponent guarantees is present. Cameras are looked up only at those
 * two moments, and ExecuteInEditMode makes the same registration run in the editor.
 */
using System.Linq;
using UnityEngine;

namespace cakeslice
{
    /// <summary>
    /// An outline that can be applied
    /// to any object using the OutlineEffect script.
    /// </summary>
    [ExecuteInEditMode]
    [RequireComponent(typeof(Renderer))]
    public class Outline : MonoBehaviour
    {
        public int color;
        public bool eraseRenderer;

        public Renderer Renderer { get; private set; }

        void Awake()
        {
            this.Renderer = this.GetComponent<Renderer>();
        }

        void OnEnable()
        {
            var cams = Camera.allCameras.AsEnumerable()
                .Select(c => c.GetComponent<OutlineEffect>())
                .Where(e => e != null);
            foreach (var e in cams)
            {
                e.AddOutline(this);
            }
        }

        void OnDisable()
        {
            var cams = Camera.allCameras.AsEnumerable()
                .Select(c => c.GetComponent<OutlineEffect>())
                .Where(e => e != null);
            foreach (var e in cams)
            {
                e.RemoveOutline(this);
            }
        }
    }
}
