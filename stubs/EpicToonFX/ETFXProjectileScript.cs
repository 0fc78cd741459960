// Stand-in for the Epic Toon FX effects asset's projectile script, which can't be had: it keeps
// the normal of the surface that ETFXFireProjectile hands it.
using UnityEngine;

namespace EpicToonFX
{
    public class ETFXProjectileScript : MonoBehaviour
    {
        public Vector3 impactNormal;
    }
}
