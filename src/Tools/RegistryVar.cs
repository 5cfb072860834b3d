/*
 * Defines typed settings variables on top of RegVar<T>, each converting its field var to and from
 * a stored form. SaveValue writes var through RegVarMaster.Reg.SetValue under RegKey, and
 * LoadValue parses an object back into var. Bool and int are stored as integers, string as is, and
 * float, Vector3 and Point2 as invariant-culture text. Every LoadValue returns on null without
 * touching var, so the value held before loading stays in place.
 */
using System;
using Microsoft.Xna.Framework;
using System.Globalization;

namespace Tools
{
    public class RegBool : RegVar<bool>
    {
        /// <summary>
        /// Reads Value, so passing a null RegBool throws NullReferenceException; the other
        /// conversions below behave the same way.
        /// </summary>
        public static implicit operator bool(RegBool Var)
        {
            return Var.Value;
        }

        public RegBool(
            string regKey,
            bool Default = false,
            RegVar<bool>.RegVarChange setVal = null,
            RegVar<bool>.RegVarCheck getVal = null)
            : base(
            regKey,
            Default,
            setVal,
            getVal)
        { }

        protected override void LoadValue(object obj)
        {
            if (obj == null) return;

            // The cast unboxes and only succeeds for a boxed int; any other stored type, such as a
            // string, throws InvalidCastException. Any nonzero number counts as true.
            if ((int)obj == 0)
                var = false;
            else
                var = true;
        }
        protected override void SaveValue()
        {
            // Stores 1 or 0 so that the integer cast in LoadValue can read it back.
            if (var)
                RegVarMaster.Reg.SetValue(RegKey, 1);
            else
                RegVarMaster.Reg.SetValue(RegKey, 0);
        }
    }

    public class RegInt : RegVar<int>
    {
        public static implicit operator int(RegInt Var)
        {
            return Var.Value;
        }

        public RegInt(
            string regKey,
            int Default = 0,
            RegVar<int>.RegVarChange setVal = null,
            RegVar<int>.RegVarCheck getVal = null)
            : base(
            regKey,
            Default,
            setVal,
            getVal)
        { }

        protected override void LoadValue(object obj)
        {
            if (obj == null) return;

            // Unboxing as int, so a stored value of another type throws instead of being
            // converted.
            var = (int)obj;
        }

        protected override void SaveValue()
        {
            RegVarMaster.Reg.SetValue(RegKey, var);
        }
    }

    public class RegFloat : RegVar<float>
    {
        public static implicit operator float(RegFloat Var)
        {
            return Var.Value;
        }

        public RegFloat(
            string regKey,
            float Default = 0.0f,
            RegVar<float>.RegVarChange setVal = null,
            RegVar<float>.RegVarCheck getVal = null)
            : base(
            regKey,
            Default,
            setVal,
            getVal)
        { }

        protected override void LoadValue(object obj)
        {
            if (obj == null) return;

            // Convert.ToSingle accepts either a numeric object or invariant text, so a value
            // written by SaveValue as "0.5" reads back as 0.5f.
            var = Convert.ToSingle(obj, CultureInfo.InvariantCulture);
        }

        protected override void SaveValue()
        {
            // Stored as text in the invariant culture, so 0.5f is always written "0.5" and never
            // "0,5", and any culture can read it back.
            RegVarMaster.Reg.SetValue(RegKey, var.ToString(CultureInfo.InvariantCulture));
        }
    }

    public class RegVector3 : RegVar<Vector3>
    {
        public static implicit operator Vector3(RegVector3 Var)
        {
            return Var.Value;
        }

        public RegVector3(
            string regKey,
            RegVar<Vector3>.RegVarChange setVal = null,
            RegVar<Vector3>.RegVarCheck getVal = null)
            : base(
            regKey,
            Vector3.Zero,
            setVal,
            getVal)
        { }

        public RegVector3(
            string regKey,
            Vector3 Default,
            RegVar<Vector3>.RegVarChange setVal = null,
            RegVar<Vector3>.RegVarCheck getVal = null)
            : base(
            regKey,
            Default,
            setVal,
            getVal)
        { }

        protected override void LoadValue(object obj)
        {
            if (obj == null) return;

            // Expects the "X Y Z" form written by SaveValue. Splitting on single spaces means
            // doubled spaces produce empty parts that Convert rejects. Fewer than three parts
            // throw IndexOutOfRangeException, and parts after the third are ignored.
            string[] strVector = ((string)obj).Split(' ');
            var = new Vector3(
                Convert.ToSingle(strVector[0], CultureInfo.InvariantCulture),
                Convert.ToSingle(strVector[1], CultureInfo.InvariantCulture),
                Convert.ToSingle(strVector[2], CultureInfo.InvariantCulture));
        }

        protected override void SaveValue()
        {
            // For example, (1.5, 0, -2) is written as "1.5 0 -2", which is the form LoadValue
            // splits apart.
            RegVarMaster.Reg.SetValue(RegKey,
                var.X.ToString(CultureInfo.InvariantCulture) + " " +
                var.Y.ToString(CultureInfo.InvariantCulture) + " " +
                var.Z.ToString(CultureInfo.InvariantCulture));
        }
    }

    public class RegString : RegVar<string>
    {
        public static implicit operator string(RegString Var)
        {
            return Var.Value;
        }

        public RegString(
            string regKey,
            string Default = "",
            RegVar<string>.RegVarChange setVal = null,
            RegVar<string>.RegVarCheck getVal = null)
            : base(
            regKey,
            Default,
            setVal,
            getVal)
        { }

        protected override void LoadValue(object obj)
        {
            if (obj == null) return;

            // Uses ToString, so a stored non-string value also loads, as its text.
            var = obj.ToString();
        }

        protected override void SaveValue()
        {
            // An empty default string is written as is.
            RegVarMaster.Reg.SetValue(RegKey, var);
        }
    }

    public class RegPoint : RegVar<Point2>
    {
        public static implicit operator Point2(RegPoint Var)
        {
            return Var.Value;
        }

        public RegPoint(
            string regKey,
            RegVar<Point2>.RegVarChange setVal = null,
            RegVar<Point2>.RegVarCheck getVal = null)
            : base(
            regKey,
            Point2.Zero,
            setVal,
            getVal)
        { }

        public RegPoint(
            string regKey,
            Point2 Default,
            RegVar<Point2>.RegVarChange setVal = null,
            RegVar<Point2>.RegVarCheck getVal = null)
            : base(
            regKey,
            Default,
            setVal,
            getVal)
        { }

        protected override void LoadValue(object obj)
        {
            if (obj == null) return;

            // Parses the "X Y" form written by SaveValue. For example, "10 20" becomes Point2(10,
            // 20). A single part throws IndexOutOfRangeException, and non-integer text throws
            // FormatException.
            string[] strPoint = ((string)obj).Split(' ');
            var = new Point2(
                Convert.ToInt32(strPoint[0], CultureInfo.InvariantCulture),
                Convert.ToInt32(strPoint[1], CultureInfo.InvariantCulture));
        }

        protected override void SaveValue()
        {
            // The components are joined with one space to match the Split in LoadValue.
            RegVarMaster.Reg.SetValue(RegKey,
                var.X.ToString(CultureInfo.InvariantCulture) + " " +
                var.Y.ToString(CultureInfo.InvariantCulture));
        }
    }
}
