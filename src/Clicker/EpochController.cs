/*
 * Tracks one epoch's creatures and bubble count against a shared capacity of 16. Each spawn or
 * removal is mirrored into the player's save unless GameManager.Prespawn is set. EpochsController
 * creates and owns these, and Init must run first because it creates the creature list. Removing a
 * creature calls back into the owning EpochsController so total income is recalculated.
 */
using System.Collections.Generic;
using Clicker;
using Swensen;
using UnityEngine;

namespace Clicker
{
    public class EpochController
    {
        private const int MAX_CREATURES = 16;
        public EpochsController gameController;
        public int epochId;
        public EpochData epochData;
        public int bubblesNumber;
        public List<CreatureController> creatures;

        public bool EnoughSpaceForSpawn
        {
            get
            {
                // Bubbles and creatures share the slots: 10 creatures and 5 bubbles give 15, under
                // 16, so one more fits; at 16 nothing spawns.
                return creatures.Count + bubblesNumber < MAX_CREATURES;
            }
        }

        public bool IsEnoughSpaceForMerge()
        {
            // Counts two fewer occupants: 16 creatures and 1 bubble give 15, under 16, so this
            // passes where EnoughSpaceForSpawn would not.
            return creatures.Count + bubblesNumber - 2 < MAX_CREATURES;
        }

        public void Init(int epochId, EpochsController gameController)
        {
            this.gameController = gameController;
            creatures = new List<CreatureController>();
            this.epochId = epochId;
            epochData = Core.GameData.Epochs.GetById(epochId);
        }
        public void ClearAll()
        {
            while (bubblesNumber > 0)
            {
                DespawnBubble();
            }

            // Walks backwards because each RemoveCreature call removes the entry from this same
            // list.
            for(int i= creatures.Count-1;i>=0;i--)
            {
                creatures[i].RemoveCreature();
            }
        }

        public bool SpawnBubble()
        {
            if (EnoughSpaceForSpawn)
            {
                bubblesNumber++;
                // Prespawn is true while a saved planet is rebuilt, so loading does not add its
                // own bubbles to the save a second time.
                if (!GameManager.Prespawn)
                {
                    Core.Player.PlanetsSave.AddBubble();
                }
                return true;
            }
            return false;
        }

        public void DespawnBubble()
        {
            if (bubblesNumber > 0)
            {
                bubblesNumber--;
                if (!GameManager.Prespawn)
                {
                    Core.Player.PlanetsSave.RemoveBubble();
                }
            }
        }

        public BigInt GetMoneySoftSpeed()
        {
            BigInt r = 0;
            foreach (var c in creatures)
            {
                r += c.creatureData.GetSoftPerSecond();
            }
            return r;
        }

        public CreatureController AddCreature(int creatureId)
        {
            if(EnoughSpaceForSpawn)
            {
                var creature = new CreatureController();
                creature.Init(creatureId, this);
                creatures.Add(creature);
                if (!GameManager.Prespawn)
                {
                    Core.Player.PlanetsSave.CurrentPlanet.AddCreature(creatureId);
                }

                return creature;
            }
            return null;
        }

        public void RemoveCreature(CreatureController creature)
        {
            creatures.Remove(creature);
            gameController.OnCreatureRemoved();

            if (!GameManager.Prespawn)
            {
                Core.Player.PlanetsSave.RemoveCreature(creature.creatureId);
            }
        }
    }
}
