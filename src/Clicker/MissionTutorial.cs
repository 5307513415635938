/*
 * Drives the missions tutorial each frame once the Game scene is active and the player is loaded.
 * It acts while no mission is in progress or active, the mission system reports tutorial mode and
 * the listed popups are closed. If the map creature lock is also in the collection, it shows the
 * overlay, lifts four buttons above it and shows their attention markers. When those first
 * conditions fail, all of it is removed, and the static Active flag is set to match.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Clicker
{
	public class MissionTutorial : MonoBehaviour
	{
        [SerializeField] private GameObject tutorialOverlay;
        [SerializeField] private GameObject mapButtonCanvas;
        [SerializeField] private GameObject missionsButtonCanvas;
        
        [SerializeField] private GameObject tutorialMissionCanvas;
        [SerializeField] private GameObject getMissionButtonCanvas;
        
        [SerializeField] private GameObject mapButtonAttantion;
        [SerializeField] private GameObject missionsButtonAttention;
        
        [SerializeField] private GameObject tutorialMissionAttention;
        [SerializeField] private GameObject getMissionButtonAttention;

        public static bool Active;
        
		void Start () 
		{
            tutorialOverlay.SetActive(false);
            setActiveButton(mapButtonCanvas, mapButtonAttantion, false);
            setActiveButton(missionsButtonCanvas, missionsButtonAttention, false);
            setActiveButton(tutorialMissionCanvas, tutorialMissionAttention, false);
            setActiveButton(getMissionButtonCanvas, getMissionButtonAttention, false);
		}

        /// <summary>
        /// Lifting a button gives it its own Canvas with override sorting at order 100, plus a
        /// GraphicRaycaster so the nested canvas still takes clicks; an existing Canvas is reused,
        /// so the per-frame calls add nothing twice.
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
                // The raycaster is removed before the Canvas it works with.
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

            if (!Core.Player.Missions.IsInProgress() && Core.Player.Missions.IsTutorial() 
                && !Core.Player.Missions.HasActiveMission() && !Core.UI.newCreature.Active
                && !Core.UI.vip.Active && !Core.UI.starterPackPopup.Active && !Core.UI.vipDailyReward.Active)
		    {
                // If the other conditions hold but the lock creature is not collected yet, nothing
                // changes this frame.
                if (Core.Player.PlanetsSave.collection.Contains(Core.GameData.Gameplay.mapCreatureLock))
                {
                    tutorialOverlay.SetActive(true);
                    setActiveButton(mapButtonCanvas, mapButtonAttantion, true);
                    // The missions button is lifted only while neither mission popup is open.
                    setActiveButton(missionsButtonCanvas, missionsButtonAttention, !Core.UI.missionEmpty.Active && !Core.UI.missionsList.Active);
                    setActiveButton(tutorialMissionCanvas, tutorialMissionAttention, true);
                    setActiveButton(getMissionButtonCanvas, getMissionButtonAttention, true);

                    Active = true;
                }
		    }
		    else
		    {
                tutorialOverlay.SetActive(false);
                setActiveButton(mapButtonCanvas, mapButtonAttantion, false);
                setActiveButton(missionsButtonCanvas, missionsButtonAttention, false);
                setActiveButton(tutorialMissionCanvas, tutorialMissionAttention, false);
                setActiveButton(getMissionButtonCanvas, getMissionButtonAttention, false);

                Active = false;
		    }
		}
	}
}
