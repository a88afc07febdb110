/*
 * On Start, it mirrors the object on X and on Y, each with even odds, then picks a rotation. With
 * both flags set, the rotation is 0, 90, 180 or 270 degrees. With only CanRotate90, it is 90 or
 * 270 and never 0. In every other case, including both flags false, it is 0 or 180.
 */
using UnityEngine;

namespace DralaTix.Game.DonutPacker
{
    public class SuitcaseStartRotator : MonoBehaviour
    {
        public bool CanRotate90, CanRotate180;

        void Start()
        {
            // The int overload Random.Range(0, 2) returns 0 or 1, so each axis is 1 or −1 with
            // equal chance.
            transform.localScale = new Vector3(UnityEngine.Random.Range(0, 2) == 0 ? 1 : -1,
UnityEngine.Random.Range(0, 2) == 0 ? 1 : -1, 1);

            if (CanRotate90 && CanRotate180)
            {
                switch (Random.Range(0, 4))
                {
                    case 0: break; // No rotation
                    case 1: transform.rotation = Quaternion.Euler(0, 0, 90); break;
                    case 2: transform.rotation = Quaternion.Euler(0, 0, 180); break;
                    case 3: transform.rotation = Quaternion.Euler(0, 0, 270); break;
                    default: throw new System.ArgumentException("No other rotations");
                }
            }
            else if (CanRotate90)
            {
                switch (Random.Range(0, 2))
                {
                    // This branch sets the local angles while the others set world rotation; the
                    // two agree only when the parent is unrotated.
                    case 0: transform.localEulerAngles = new Vector3(0, 0, 90); break;
                    case 1: transform.localEulerAngles = new Vector3(0, 0, 270); break;
                    default: throw new System.ArgumentException("No other rotations");
                }
            }
            else
            {
                switch (Random.Range(0, 2))
                {
                    case 0: break; // No rotation
                    case 1: transform.rotation = Quaternion.Euler(0, 0, 180); break;
                    default: throw new System.ArgumentException("No other rotations");
                }
            }
        }
    }
}
