/*
 * Pulses the alpha of the sibling OutlineEffect's lineColor0 down to 0 and back up to 1 at one
 * unit per second, flipping direction at each end, then clamps it and pushes the result to the
 * effect's materials every frame.
 */
using UnityEngine;

namespace cakeslice
{
    public class OutlineAnimation : MonoBehaviour
    {
        bool pingPong;

        void Start()
        {
        }

        void Update()
        {
            Color c = GetComponent<OutlineEffect>().lineColor0;

            if (pingPong)
            {
                c.a += Time.deltaTime;
                if (c.a >= 1)
                {
                    pingPong = false;
                }
            }
            else
            {
                c.a -= Time.deltaTime;
                if (c.a <= 0)
                {
                    pingPong = true;
                }
            }

            c.a = Mathf.Clamp01(c.a);

            GetComponent<OutlineEffect>().lineColor0 = c;
            GetComponent<OutlineEffect>().UpdateMaterialsPublicProperties();
        }
    }
}
