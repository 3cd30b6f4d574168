/*
 * Spins the object around its local up axis at 20 degrees per second, independent of frame rate.
 */
using UnityEngine;

namespace cakeslice
{
    public class Rotate : MonoBehaviour
    {
        float timer;
        const float time = 1f;

        void Start()
        {
        }

        void Update()
        {
            transform.Rotate(Vector3.up, Time.deltaTime * 20);

            timer -= Time.deltaTime;
            if (timer < 0)
            {
                timer = time;
            }

        }
    }

}
