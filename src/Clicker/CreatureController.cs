/*
 * Holds one creature's id, its game data and its owning epoch. Removal goes through the epoch
 * first, then notifies this controller's own subscribers.
 */
using Clicker;
using UnityEngine;

namespace Clicker
{
    public delegate void OnCreatureRemoved();
    public class CreatureController
    {
        public int creatureId;
        public CreatureData creatureData;
        public EpochController epoch;

        public event OnCreatureRemoved onCreatureRemoved;

        public void Init(int creatureId,EpochController epoch)
        {
            this.creatureId = creatureId;
            this.epoch = epoch;
            creatureData = Core.GameData.Creatures.Get(creatureId);
        }

        public void RemoveCreature()
        {
            // The epoch drops it from its list and recalculates income before listeners hear of
            // the removal.
            epoch.RemoveCreature(this);
            if (onCreatureRemoved != null)
            {
                onCreatureRemoved();
            }
        }
    }
}
