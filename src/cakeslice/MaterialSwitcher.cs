/*
 * Pressing M puts target into material slot index of this Renderer; the materials array is a copy,
 * so it is edited and then reassigned.
 */
using UnityEngine;

namespace cakeslice
{
    public class MaterialSwitcher : MonoBehaviour
    {
        public Material target;
        public int index;

        public void Update()
        {
            if (Input.GetKeyDown(KeyCode.M))
            {
                var mats = GetComponent<Renderer>().materials;
                mats[index] = target;
                GetComponent<Renderer>().materials = mats;
            }
        }
    }

}
