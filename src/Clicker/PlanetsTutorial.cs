/*
 * Points the player once at the map and planet buttons. When the collection reaches 25, only one
 * planet exists, the hint was never shown, no mission is active and the listed popups are closed,
 * Update lifts both buttons above the UI each frame. Opening the map marks the hint as shown in
 * PlayerPrefs, which stops the lifting, and hiding the map then drops the highlights.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Clicker
{
	public class PlanetsTutorial : MonoBehaviour
	{
		
		/// <summary>
		/// The shown state is only whether the key exists; the setter ignores its value and always
		/// writes 1, so the flag can only be set.
		/// </summary>
		private bool alreadyShown
		{
			get { return PlayerPrefs.HasKey("uewytn86b382txr7b2z23ex23"); }
			set { PlayerPrefs.SetInt("uewytn86b382txr7b2z23ex23", 1); }
		}
		
        [SerializeField] private GameObject tutorialOverlay;
        [SerializeField] private GameObject mapButtonCanvas;
        [SerializeField] private GameObject planetButtonCanvas;
        
        [SerializeField] private GameObject mapButtonAttantion;
        [SerializeField] private GameObject planetButtonAttention;

        public static bool Active;
        
		void Start () 
		{
            tutorialOverlay.SetActive(false);
            setActiveButton(mapButtonCanvas, mapButtonAttantion, false);
            setActiveButton(planetButtonCanvas, planetButtonAttention, false);

		    // These map events are what end the hint; Update never turns the buttons off.
		    Core.UI.map.onShow += onMapShown;
		    Core.UI.map.onHide += onMapHide;
		}

		private void onMapHide()
		{
            setActiveButton(mapButtonCanvas, mapButtonAttantion, false);
            setActiveButton(planetButtonCanvas, planetButtonAttention, false);
		}

		private void onMapShown()
		{
		    alreadyShown = true;
		}

        /// <summary>
        /// Same lifting as in MissionTutorial: its own Canvas sorted at 100 plus a
        /// GraphicRaycaster, removed again raycaster first.
        /// </summary>
        private void setActiveButton(GameObject obj, GameObject attention, bool active)
		{
			if (active)
			{
                var c = obj.GetComponent<Canvas>();
                if (c == null)
                {
                    c = obj.AddComponent<Canvas>();
                    obj.AddComponent<GraphicRaycaster>();
                }
				
                c.overrideSorting = true;
				c.sortingOrder = 100;
			}
			else
			{
                var gr = obj.GetComponent<GraphicRaycaster>();
                if (gr != null)
                {
                    Destroy(gr);
                }
                var canvas = obj.GetComponent<Canvas>();
                if (canvas != null)
                {
                    Destroy(canvas);
                }
			}
            attention.SetActive(active);
		}
		
		void Update () 
		{
		    if (SceneManager.GetActiveScene().name != ScenesLoader.Game)
		    {
		        return;
		    }

		    if (Core.Player.Initialized == false)
		    {
		        return;
		    }

            if (Core.Player.PlanetsSave.collection.Count >= 25 && Core.Player.PlanetsSave.planets.Count == 1 && !alreadyShown
                && !Core.Player.Missions.HasActiveMission() && !Core.UI.newCreature.Active
                && !Core.UI.vip.Active && !Core.UI.starterPackPopup.Active && !Core.UI.vipDailyReward.Active)
                {
                    setActiveButton(mapButtonCanvas, mapButtonAttantion, true);
                    setActiveButton(planetButtonCanvas, planetButtonAttention, true);
                    
                    Active = true;
                }
		}
	}
}
