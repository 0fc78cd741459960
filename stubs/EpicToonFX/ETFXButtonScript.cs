// Stand-in for the Epic Toon FX effects asset's button script, which can't be had: a small
// replacement written from what ETFXFireProjectile calls.
using UnityEngine;
using UnityEngine.UI;

namespace EpicToonFX
{
    public class ETFXButtonScript : MonoBehaviour
    {
        public ETFXFireProjectile effectScript;
        private Text buttonText;

        void Awake()
        {
            buttonText = GetComponentInChildren<Text>();
        }

        public void getProjectileNames()
        {
            buttonText.text = effectScript.projectiles[effectScript.currentProjectile].name;
        }
    }
}
