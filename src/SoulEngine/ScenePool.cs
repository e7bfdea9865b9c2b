using System.Collections.Generic;
using UnityEngine;

namespace SoulEngine
{
    /// <summary>
    /// What the round's scripts look up: the balls, the buildings and where balls come back.
    /// </summary>
    public class ScenePool : MonoBehaviour
    {
        public BaseBall Player;
        public List<BaseBall> PlayerList = new List<BaseBall>();
        public List<Building> BuildingList = new List<Building>();
        /// <summary>Buildings a bot has chosen, so other bots leave them.</summary>
        public List<Building> AdsorbList = new List<Building>();
        public Transform trGenerateNodes;

        /// <summary>
        /// Turns shadows off for every building smaller than size.
        /// </summary>
        public void CloseLight(float size)
        {
            foreach (Building building in BuildingList)
            {
                if (building.size < size)
                {
                    building.CloseLight();
                }
            }
        }
    }
}
