/*
 * A pooled sprite view for one creature, driven by its CreatureController. A boxed creature shows
 * the box icon, skips all movement and is opened by its first press. A live one wanders between
 * random points in view, auto-clicks for soft currency, earns on presses and can be dragged by the
 * touch that grabbed it. Releasing a drag calls tryMerge, which picks the next creature in the
 * epoch's list or, at the end of that list, the first creature of a following epoch. It then
 * slides both views to their midpoint and replaces their controllers with the new creature.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

namespace Clicker
{
	public class CreatureView : EntityView 
	{
		#region Serialized Data

		[SerializeField]
		private Text levelField;

		#endregion

		private Animation anim;

		private bool followMouse;
		private int followTouchId;


		/// <summary>
		/// Starts between -3 and 3 so creatures do not auto-click in step: the first auto-click
		/// comes 2 to 8 seconds after Init.
		/// </summary>
		private float timeFromPreviousClick;

		private Vector3 targetPoint;
		/// <summary>
		/// Seconds left standing still before the next wander point is picked; it only counts down
		/// while no point is being followed.
		/// </summary>
		private float stayTime;
		private bool followingTargetPoint;

        private float mergeMoveSpeed = 2f;
        private bool mergeMove;
        private Vector3 mergeMoveTarget;
        private Vector3 mergeMoveStart;
        private float mergeMoveLerp;
        private System.Action mergeCallback;

        private Vector3 clickOffset;

        private CreatureView mergeWith;
        private int[] epochsForSelection;

        /// <summary>
        /// Used both by SetDefaultScale and for placing the income popup, whose height offset is
        /// the sprite's vertical extent times this value.
        /// </summary>
        private float baseScale = 0.5f;

        public CreatureController creatureController { get; set; }
		public bool inBox { get; private set; }
        public bool isMerging { get { return mergeMove; } }

        public void Init(CreatureController creatureController, bool inBox)
		{
            anim = GetComponent<Animation>();
            anim.enabled = false;
            anim.enabled = true;

            this.creatureController = creatureController;

            if (!inBox)
            {
                sr.sprite = creatureController.creatureData.CreatureSprite;
            }
            else
            {
                sr.sprite = Core.GameSettings.Icons.CreatureBoxIcon;
            }
            updateCollider();
			this.inBox = inBox;
		
			creatureController.onCreatureRemoved += onCreatureRemoved;

			timeFromPreviousClick = UnityEngine.Random.Range(-3f, 3f);

			stayTime = UnityEngine.Random.Range(3f, 10f);
			followingTargetPoint = false;

			levelField.text = string.Empty;

			mergeMove = false;

            anim.Stop();
            anim.Play();
		}

        public void SetBox(bool val)
        {
            inBox = val;
            if (!inBox)
            {
                sr.sprite = creatureController.creatureData.CreatureSprite;
            }
            else
            {
                sr.sprite = Core.GameSettings.Icons.CreatureBoxIcon;
            }
            updateCollider();
        }

        public void SetLevel(int level)
        {
            levelField.text = StringsCache.GetNumber(level);
        }

        private void onCreatureRemoved()
		{
			creatureController.onCreatureRemoved -= onCreatureRemoved;
			creatureController = null;
            Core.ReturnToPool(gameObject);
			GameManager.gameView.RemoveCreatureView(this);
		}

		protected override void Update()
		{
            base.Update();

			// base.Update has already set sorting and depth, so boxed creatures still layer
			// correctly but never move.
			if (inBox)
			{
				return;
			}

			if (mergeMove)
			{
                // mergeMoveLerp is not clamped and nothing else runs while merging; once it
                // reaches 1 the stored callback runs, and for the view that started the merge that
                // callback removes both creatures.
                mergeMoveLerp += Time.deltaTime * mergeMoveSpeed;
                t.position = Vector3.Lerp(mergeMoveStart, mergeMoveTarget, mergeMoveLerp);
				if (mergeMoveLerp >= 1f)
				{
					mergeCallback();
				}

				return;
			}

			timeFromPreviousClick += Time.deltaTime;

			// Ends a drag when no touch remains at all, even without a mouseUp, and tries a merge
			// as a release would.
			if (followMouse && Input.touchCount == 0)
			{
				followMouse = false;
                tryMerge();
			}

			if (followMouse)
			{
				var position = Vector3.zero;
				for (int i = 0; i < Input.touchCount; i++)
				{
					var touch = Input.GetTouch(i);
					if (touch.fingerId == followTouchId)
					{
						position = Camera.main.ScreenToWorldPoint(touch.position);
						position.z = 0;
						break;
					}
				}

                // Subtracting the offset stored on press keeps the grabbed point of the sprite
                // under the finger instead of snapping the centre to it.
                t.position = position - clickOffset;
			}

			if (timeFromPreviousClick > 5)
			{
                click(true, transform.position);
			}

			if (!followingTargetPoint)
			{
				stayTime -= Time.deltaTime;
			}

			if (stayTime <= 0 && !followingTargetPoint)
			{
                targetPoint = GameManager.GetRandomPointInCameraView();
				followingTargetPoint = true;
			}

			if (followingTargetPoint && Vector3.Distance(transform.position, targetPoint) < 0.1f)
			{
				followingTargetPoint = false;
				stayTime = UnityEngine.Random.Range(4f, 7f);
			}

			if (followingTargetPoint)
			{
                // Moves a deltaTime share of the remaining gap each frame, about 1/60 of it at 60
                // fps, so wandering slows near the point; within 0.1 it counts as arrived and a
                // new 4 to 7 second pause starts.
                transform.position = Vector3.Lerp(transform.position, targetPoint, Time.deltaTime);
			}
		}

        protected override void mouseDown(int touchId)
		{
            base.mouseDown(touchId);

            if (Core.UI.state != UIState.Game)
            {
                return;
            }

            // If no touch has the given finger id, for example when there are no touches, the
            // press is taken at the creature's own position and the default Touch's fingerId is
            // stored for the drag.
            var touch = new Touch();
            var clickPosition = transform.position;
            for (int i = 0; i < Input.touchCount; i++)
            {
                touch = Input.GetTouch(i);
                if (touch.fingerId == touchId)
                {
                    clickPosition = Camera.main.ScreenToWorldPoint(touch.position);
                    break;
                }
            }

            click(false, clickPosition);

			// A boxed creature is only opened by this press, never dragged.
			if (inBox)
			{
				return;
			}

            followTouchId = touch.fingerId;

    		clickOffset = clickPosition - t.position;
    		clickOffset.z = 0f;
    		followMouse = true;
		}

        protected override void mouseUp(int touchId)
		{
            base.mouseUp(touchId);

            if (Core.UI.state != UIState.Game)
            {
                return;
            }

			followMouse = false;

            if (!inBox && !isMerging)
            {
                tryMerge();
            }
		}

		/// <summary>
		/// Replaces the polygon collider after every sprite change, so the new collider takes the
		/// outline of the current sprite, box icon or creature.
		/// </summary>
		private void updateCollider()
		{
			var collider2d = GetComponent<PolygonCollider2D>();
			if (collider2d != null)
			{
				Destroy(collider2d);
			}
			var newCollider2d = gameObject.AddComponent<PolygonCollider2D>();
		}

        private void click(bool autoClick, Vector3 worldPosition)
		{
			if (creatureController != null)
			{
                // A boxed creature ignores auto-clicks; a real press opens it instead of paying
                // out, and one box entry for this creature id is removed from the planet save.
                if (inBox & autoClick)
                {
                    return;
                }

				if (inBox && !autoClick)
				{
                    Core.Audio.PlayUI(AudioManager.UISoundType.CrystalOpen);
                    sr.sprite = creatureController.creatureData.CreatureSprite;
					inBox = false;
					Core.Player.PlanetsSave.CurrentPlanet.RemoveBoxCreature(creatureController.creatureData.id);
                    updateCollider();
                    anim.Stop();
                    anim.Play();
                    return;
				}

                var incomePerSecond = creatureController.creatureData.GetSoftPerSecond();

                // Payout is the per-second income, times 2 or 3 on a 20% roll (the int upper bound
                // is exclusive), then doubled per active booster: base 10, roll 3, both boosters
                // gives 120.
                if (UnityEngine.Random.Range(0f,1f) < 0.2f)
                {
                    int bonusMultiplier = UnityEngine.Random.Range(2, 4);
                    incomePerSecond *= bonusMultiplier;
                }
                
                if (Core.Boosters.IsIncomeActive) 
                {
                    incomePerSecond *= 2;
                }

                if (Core.Boosters.IsIncome2Active)
                {
                    incomePerSecond *= 2;
                }

                Core.Player.AddMoney(MoneyType.Soft, incomePerSecond);

                ClickBpnusUI.Show(NUtils.FormatMoney(incomePerSecond), false,
                                    t.position + Vector3.up * sr.bounds.extents.y * baseScale);
                
                anim.Stop();
                anim.Play();

                if (autoClick)
                {
                    Core.Audio.PlayUI(AudioManager.UISoundType.CreaturePassiveClick);
                }
                else
                {
                    Core.Audio.PlayUI(AudioManager.UISoundType.CreatureClick);
                }
                

                timeFromPreviousClick = 0f;

                if (!autoClick)
				{
                    followingTargetPoint = false;
                    stayTime = 5;
				}
			}
		}


		private void spawnMergeParticles()
		{
			var spName = Core.GameSettings.creaturesFxs.GetFX(creatureController.creatureId).name;
			var psObj = Core.GetFromPool(spName);

			var position = t.position;
			position.z = -9f;
			psObj.transform.position = position;
            var ps = psObj.GetComponent<ParticleSystem>();
            ps.Play();

			Core.WaitBefore(2f, () =>
            {
            	Core.ReturnToPool(psObj);
            });
		}

		/// <summary>
		/// Returns false only when no partner is found or the epoch's last creature has no next
		/// epoch; it returns true even when mergeCreatures refuses for lack of space or the choice
		/// popup is still open.
		/// </summary>
		public bool tryMerge(CreatureView creatureForMerge = null)
		{
            if (creatureForMerge == null)
            {
                creatureForMerge = GameManager.gameView.GetCreatureForMerge(this);
            }

                if (creatureForMerge == null)
            {
                return false;
            }

            var epoch = creatureController.epoch.epochData;
			var cIndex = epoch.creatures.IndexOf(creatureController.creatureId);
			if (cIndex < (epoch.creatures.Count - 1))
			{
				var nextCId = epoch.creatures[cIndex + 1];


				mergeCreatures(creatureForMerge, nextCId);
			}
			else
			{
				var nextEpochs = creatureController.epoch.epochData.nextEpochs;

				if (nextEpochs == null || nextEpochs.Count == 0)
				{
					return false;
				}

				if (nextEpochs.Count == 1)
				{
					var nextEId = nextEpochs[0];
					epochSelected(creatureForMerge, nextEId);
				}
				else
				{
                    // With several next epochs, the first one in list order that the planet
                    // already has is used without asking; otherwise the player chooses between the
                    // first two, and the partner and ids wait for the callback.
                    var epochSet = Core.Player.PlanetsSave.CurrentPlanet.epochs;


					var savedEpochId = -1;
					foreach (var s in nextEpochs)
					{
						if (epochSet.Contains(s))
						{
							savedEpochId = s;
							break;
						}
					}

                    if (savedEpochId != -1)
                    {
                        epochSelected(creatureForMerge, savedEpochId);
                    }
                    else
                    {
                        var e1 = Core.GameData.Epochs.GetById(nextEpochs[0]);
                        var e2 = Core.GameData.Epochs.GetById(nextEpochs[1]);


                        Core.UI.nextEpochSelection.Show(new EpochSelection(onEpochSelectionCallback), e1, e2);
                        epochsForSelection = new int[] { e1.id, e2.id };

                        mergeWith = creatureForMerge;
                    }
				}
			}
            return true;
		}

		private void onEpochSelectionCallback(int selectedEpochIndex)
		{
			epochSelected(mergeWith, epochsForSelection[selectedEpochIndex]);
		}

		private bool mergeCreatures(CreatureView mergeWith, int nextCreatureId)
		{
            // On failure the no-space popup opens for the new creature's epoch and neither view
            // moves.
            if (!GameManager.gameController.EnoughSpaceForCreature(nextCreatureId, creatureController.creatureData.id))
            {
                var epochId = Core.GameData.Epochs.GetByCreatureId(nextCreatureId).id;
                Core.UI.noSpace.Show(epochId);
                return false;
            }


			Vector3 mergeMoveTarget = (t.position + mergeWith.t.position) / 2f;


			moveTo(mergeMoveTarget, () => {
				// The last-creature check and particles read this view's controller before
				// RemoveCreature; if that call raises onCreatureRemoved, the controller is null
				// afterwards.
				if (creatureController.epoch.epochData.creatures.IndexOf(creatureController.creatureData.id) == creatureController.epoch.epochData.creatures.Count - 1)
				{
					Core.UI.lastMonsterAnimation.Show(nextCreatureId, t.position);
				}

				spawnMergeParticles();
				creatureController.RemoveCreature();
				mergeWith.creatureController.RemoveCreature();

				GameManager.gameController.AddCreature(nextCreatureId, t.position, false, true);
				Core.Player.PlanetsSave.CurrentPlanet.AddMergeProgress();

				if (GameManager.tutorialState == 5)
				{
					Core.Analytics.SendTutorialEvent(5);
					GameManager.tutorialState++;
				}

			});
			mergeWith.moveTo(mergeMoveTarget, () => {});

			return true;
		}

		private void moveTo(Vector3 point, System.Action callback)
		{
			mergeMove = true;
			mergeMoveTarget = point;
			mergeCallback = callback;
			mergeMoveLerp = 0f;
			mergeMoveStart = t.position;
			// Closer pairs meet faster: speed is 6 minus the distance, kept in 2..6. A 1 unit gap
			// gives 5 (0.2 s); a 5 unit gap gives 1, raised to 2 (0.5 s). Both views cover equal
			// distances, so they arrive together.
			mergeMoveSpeed = Mathf.Clamp(6f - Vector3.Distance(mergeMoveStart, mergeMoveTarget), 2f, 6f);
		}

		private void epochSelected(CreatureView mergeWith, int nextEpochId)
		{
			var epochData = Core.GameData.Epochs.GetById(nextEpochId);
			// The new creature is the first one of the next epoch, and that epoch is added to the
			// planet only if the merge started.
			var success = mergeCreatures(mergeWith, epochData.creatures[0]);
			if (success)
			{
                if (!Core.Player.PlanetsSave.CurrentPlanet.epochs.Contains(nextEpochId))
                {
                    Core.Player.PlanetsSave.CurrentPlanet.AddEpoch(nextEpochId);
                }
			}
		}

		public void SetDefaultScale()
		{
            anim.Stop();
            t.localScale = new Vector3(baseScale, baseScale, baseScale);
		}


        /// <summary>
        /// Replaces this creature with creatureId at the same spot at once, with no merge movement
        /// or space check, and counts it as merge progress.
        /// </summary>
        public void Evolve(int creatureId)
        {
            if (creatureController.epoch.epochData.creatures.IndexOf(creatureController.creatureData.id) == creatureController.epoch.epochData.creatures.Count - 1)
            {
                Core.UI.lastMonsterAnimation.Show(creatureId, t.position);
            }

            creatureController.RemoveCreature();
            GameManager.gameController.AddCreature(creatureId, t.position, false, true);
            
            Core.Player.PlanetsSave.CurrentPlanet.AddMergeProgress();
            Core.Audio.PlayUI(AudioManager.UISoundType.CreatureMerge);
        }
	}
}
