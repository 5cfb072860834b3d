/*
 * Walks a 3D index through the box from zero up to To like an odometer.
 */
using System.Linq;
using Microsoft.Xna.Framework;

namespace Tools
{
    public struct Stepper3
    {
        public Point3 To, Value;
        public int Increment;
        public void Step()
        {
            // X advances by Increment and carries into Y, then Z; with To = (2, 2, 2), (1, 0, 0)
            // steps to (0, 1, 0), and past Z it wraps to zero, not to from.
            Value.X += Increment;
            if (Value.X >= To.X)
            {
                Value.X = 0;
                Value.Y += Increment;
                if (Value.Y >= To.Y)
                {
                    Value.Y = 0;
                    Value.Z += Increment;
                    if (Value.Z >= To.Z)
                        Value = Point3.Zero;
                }
            }
        }
        public Stepper3(Point3 from, Point3 to)
        {
            Increment = 1;
            Value = from;
            To = to;
        }
        public Stepper3(Point3 to)
        {
            Increment = 1;
            Value = Point3.Zero;
            To = to;
        }
    }
}
