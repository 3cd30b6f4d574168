/*
 * Pressing K switches the sibling Outline component on or off, which adds or removes it from the
 * cameras' outline effects.
 */
using UnityEngine;

namespace cakeslice
{
    public class Toggle : MonoBehaviour
    {
        void Start()
        {

        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.K))
            {
                GetComponent<cakeslice.Outline>().enabled = !GetComponent<Outline>().enabled;
            }
        }
    }

}
