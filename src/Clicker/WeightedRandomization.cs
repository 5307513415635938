using System.Collections.Generic;

namespace Clicker
{
    public static class WeightedRandomization
    {
        /// <summary>
        /// Picks an item with a chance proportional to its weight; an item of weight 0 is never
        /// picked, and a list without weight gives the default value.
        /// </summary>
        public static T Choose<T>(List<T> list) where T : IWeighted
        {
            return choose(list, item => item.GetWeight());
        }

        /// <summary>
        /// Picks an item with a chance that falls as its weight grows: each ReverseWeight is set to
        /// the total weight less the item's own.
        /// </summary>
        public static T ChooseReverse<T>(List<T> list) where T : IWeighted
        {
            int total = 0;
            foreach (var item in list)
                total += item.GetWeight();

            foreach (var item in list)
                item.ReverseWeight = total - item.GetWeight();

            return choose(list, item => item.ReverseWeight);
        }

        private static T choose<T>(List<T> list, System.Func<T, int> weight)
        {
            int total = 0;
            foreach (var item in list)
                total += weight(item);

            if (total <= 0)
                return default(T);

            int roll = UnityEngine.Random.Range(0, total);
            foreach (var item in list)
            {
                roll -= weight(item);
                if (roll < 0)
                    return item;
            }

            return default(T);
        }
    }
}
