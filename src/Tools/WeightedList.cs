using System.Collections.Generic;

namespace Tools
{
    /// <summary>
    /// A list whose items are picked at random with a chance in proportion to their weight.
    /// </summary>
    public class WeightedList<T>
    {
        private List<T> items = new List<T>();
        private List<float> weights = new List<float>();
        private float totalWeight;

        /// <summary>
        /// Items of weight 2 are picked twice as often as items of weight 1; weight 0 is never
        /// picked.
        /// </summary>
        public void Add(T item, float weight)
        {
            items.Add(item);
            weights.Add(weight);
            totalWeight += weight;
        }

        /// <summary>
        /// Draws a point in 0..total weight and returns the item whose slice holds it. For example,
        /// weights 1 and 3 give the first item for 0 to 1 and the second for 1 to 4. An empty list
        /// throws.
        /// </summary>
        public T RandomElement()
        {
            float r = Randomize.Float(totalWeight);
            for (int i = 0; i < items.Count; i++)
            {
                r -= weights[i];
                if (r < 0)
                    return items[i];
            }
            // Only reached when float rounding puts r on the total itself.
            return items[items.Count - 1];
        }
    }
}
