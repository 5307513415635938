/*
 * Keeps the lists of creature and bubble views in the scene, spawns them from the pool and decides
 * which are shown. SelectEpoch sets the background, music and visibility for one epoch, and
 * bubbles only appear in epoch 1. Views unregister through RemoveCreatureView and
 * RemoveBubbleView, and GetCreatureForMerge supplies merge partners to dragged creatures.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Clicker
{
	public class EpochsView : MonoBehaviour 
	{

		#region Serialized Data

		[SerializeField]
		private SpriteRenderer epochBackground;

		[SerializeField]
		private EpochsMusic epochsMusic;

		#endregion

		public int selectedEpochId { get; private set; }
		public EpochsController epochsController;


		public List<CreatureView> creatureViews;
		public List<BubbleView> bubbleViews;

		public void Init(EpochsController epochsController)
		{
			this.epochsController = epochsController;

			creatureViews = new List<CreatureView>();
			bubbleViews = new List<BubbleView>();

			SelectEpoch(1);
		}

		public void ClearBubbles()
		{
            // Walks backwards because each RemoveView takes its bubble out of bubbleViews.
            for (int i = bubbleViews.Count - 1; i >= 0; i--)
            {
                bubbleViews[i].RemoveView();
            }
		}

		public void SpawnBubble()
		{
			var obj = Core.GetFromPool<BubbleView>(Core.GameSettings.bubblePrefab.name);

            obj.t.SetParent(transform);
            var position = GameManager.GetRandomPointInCameraView();
            position.z = -1f;
            // The bubble starts at y 10 above its target's x and then moves down to the random
            // point, or snaps there outside epoch 1.
            obj.Place(new Vector3(position.x, 10f, -1f));
            obj.StartMovingTo(position);

            bubbleViews.Add(obj);
            
            updateCreaturesVisibility(false);
		}

		/// <summary>
		/// Working copy of the planet's boxed ids, used up as views are marked so that each saved
		/// entry boxes one view: with [7, 7] saved and three views of creature 7, the first two in
		/// list order are boxed.
		/// </summary>
		private List<int> creaturesInBox = new List<int>();

		public CreatureView SpawnCreature(CreatureController creatureController, Vector3 position, bool inBox = false)
		{
            position.z = 0f;

            var obj = Core.GetFromPool<CreatureView>(Core.GameSettings.creaturePrefab.name);

			obj.t.SetParent(transform);
			obj.Place(position);
			obj.Init(creatureController, inBox);
			creatureViews.Add(obj);

            updateCreaturesVisibility(false);

			return obj;
		}

		public void RemoveCreatureView(CreatureView creatureView)
		{
			creatureViews.Remove(creatureView);
		}

		public void RemoveBubbleView(BubbleView bubbleView)
		{
			bubbleViews.Remove(bubbleView);
		}

		public CreatureView GetCreatureForMerge(CreatureView withCreature)
		{
			foreach (var cv in creatureViews)
			{
				// Returns the first view in list order that is live, not merging, of the same
				// creature id, not the caller itself and within the XY distance check of 2.
				if (cv.inBox == false && cv.isMerging == false
					&& cv.creatureController.creatureId == withCreature.creatureController.creatureId
					&& object.ReferenceEquals(cv.creatureController, withCreature.creatureController) == false
					&& Utils.CheckPlanarDistanceXY(cv.t.position, withCreature.t.position, 2))
				{
					return cv;
				}
			}
			return null;
		}


		public void SelectEpoch(int epochid)
		{
			selectedEpochId = epochid;
            updateCreaturesVisibility(true);
            updateEpochBackground();

			epochsMusic.SetEpoch(epochid);
            GameManager.callOnEpochSelected();
		}

		private void updateEpochBackground()
		{
			epochBackground.sprite = epochsController.epochById[selectedEpochId].epochData.EpochSprite(Core.Player.PlanetsSave.currentPlanetId);
		}

		private void updateCreaturesVisibility(bool updateCreturesScale = false)
		{
			CreatureView lastCreature = null;
			var counter = 0;

		    creaturesInBox.Clear();

            if (Core.Player.PlanetsSave.CurrentPlanet.creaturesInBox != null)
            {
                foreach (var bcid in Core.Player.PlanetsSave.CurrentPlanet.creaturesInBox)
                {
                    creaturesInBox.Add(bcid);
                }
            }
				

			foreach (var creature in creatureViews)
			{
				// All final-form views stack into one: the first in list order stays, the rest are
				// hidden, and the counter becomes its level label, so three final-form views show
				// as one labelled 3.
				if (creature.creatureController.creatureData.IsFinalForm)
				{
					if (lastCreature == null)
					{
						lastCreature = creature;
						counter++;
					}
					else
					{
						creature.gameObject.SetActive(false);
						counter++;
						continue;
					}
				}

				creature.gameObject.SetActive(creature.creatureController.epoch.epochId == selectedEpochId);

				// Scale is reset only when called from SelectEpoch, and only for views left
				// visible.
				if (updateCreturesScale && creature.gameObject.activeInHierarchy)
				{
					creature.SetDefaultScale();
				}

				if (!creature.creatureController.creatureData.IsFinalForm && creaturesInBox.Contains(creature.creatureController.creatureData.id))
				{
					creature.SetBox(true);
					creaturesInBox.Remove(creature.creatureController.creatureData.id);
				}
			}

            if (lastCreature != null)
            {
                lastCreature.SetLevel(counter);
            }

		    foreach (var bubble in bubbleViews)
            {
                bubble.gameObject.SetActive(selectedEpochId == 1);
            }
		}
	}
}
