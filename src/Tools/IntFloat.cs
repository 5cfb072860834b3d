/*
 * Pairs an integer with a float in one mutable value type.
 */
namespace Tools
{
    public struct IntFloat
    {
        public int Int;
        public float Float;

        public IntFloat(int valInt, float valFloat) { this.Int = valInt; this.Float = valFloat; }
    }
}
