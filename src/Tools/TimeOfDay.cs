/*
 * Stores a time of day as one second count clamped to 0 through 86399; the hour, minute, second
 * and day-fraction properties all read and write that single field. The string constructor uses
 * CorrectTimeFormat to check HHMM, HHMMSS or separated text and then parses it, and the implicit
 * conversion from string calls that constructor. The static helpers treat the day as a circle.
 * Difference, Lerp and InvertLerp measure forward from a start time across midnight, while IsLater
 * rotates the day so that it begins at a chosen zero time.
 */
using System;
using Microsoft.Xna.Framework;

namespace Tools
{
    public struct TimeOfDay
    {
        public const int MaxSeconds = 24 * 3600 - 1;
        /// <summary>
        /// The only state. Every setter and constructor clamps it to 0..MaxSeconds, but the static
        /// helpers push it above that range on their own by-value copies.
        /// </summary>
        private int totalSeconds;

        public int Hour
        {
            get { return totalSeconds / 3600; }
            set
            {
                value = MathHelper.Clamp(value, 0, 23);
                // Replaces only the hour part. For 10:25:30 (37530) set to 14: 37530 - 36000 +
                // 50400 = 51930, which is 14:25:30.
                totalSeconds = totalSeconds - Hour * 3600 + value * 3600;
            }
        }

        public int Minute
        {
            get { return (totalSeconds % 3600) / 60; }
            set
            {
                value = MathHelper.Clamp(value, 0, 59);
                totalSeconds = totalSeconds - Minute * 60 + value * 60;
            }
        }

        public int Second
        {
            get { return totalSeconds % 60; }
            set
            {
                value = MathHelper.Clamp(value, 0, 59);
                totalSeconds = totalSeconds - Second + value;
            }
        }

        public float Phase
        {
            // Divides by MaxSeconds rather than 86400, so 00:00:00 reads as 0 and 23:59:59 reads
            // as exactly 1.
            get { return totalSeconds / (float)MaxSeconds; }
            set
            {
                // The cast truncates: 0.5 gives 43199.5, which is stored as 43199, or 11:59:59.
                totalSeconds = (int)MathHelper.Clamp(value * MaxSeconds, 0, MaxSeconds);
            }
        }

        public int TotalSeconds
        {
            get { return totalSeconds; }
            set
            {
                totalSeconds = value;
                if (totalSeconds < 0) totalSeconds = 0;
                else if (totalSeconds > MaxSeconds) totalSeconds = MaxSeconds;
            }
        }

        public TimeOfDay(int TotalSeconds)
        {
            totalSeconds = MathHelper.Clamp(TotalSeconds, 0, MaxSeconds);
        }

        public TimeOfDay(int Hour, int Minute, int Second)
        {
            // These assignments clamp the parameters, which hide the properties of the same names;
            // the field is set only by the sum below.
            Hour = MathHelper.Clamp(Hour, 0, 23);
            Minute = MathHelper.Clamp(Minute, 0, 59);
            Second = MathHelper.Clamp(Second, 0, 59);
            totalSeconds = Hour * 3600 + Minute * 60 + Second;
        }

        public TimeOfDay(float Phase)
        {
            // A struct constructor must assign every field before it may call an instance member
            // such as the Phase setter below.
            totalSeconds = 0;
            Phase = MathHelper.Clamp(Phase, 0, 1f);
            this.Phase = Phase;
        }

        public TimeOfDay(string time)
        {
            int[] tempArr;
            // Malformed text throws here instead of being clamped. Out-of-range numbers still pass
            // the check, so "2575" becomes 23:59 through the clamps below.
            if (!CorrectTimeFormat(time, out tempArr))
                throw new Exception("Time string was not in the correct format");

            int hours, minutes;
            int seconds = 0;

            hours = MathHelper.Clamp(tempArr[0], 0, 23);
            minutes = MathHelper.Clamp(tempArr[1], 0, 59);
            if (tempArr.Length == 3) seconds = MathHelper.Clamp(tempArr[2], 0, 59);
            totalSeconds = hours*3600 + minutes*60 + seconds;
        }

        public static bool CorrectTimeFormat(string time)
        {
            if (String.IsNullOrEmpty(time)) return false;
            int[] outArray;
            return CorrectTimeFormat(time, out outArray);
        }

        /// <summary>
        /// Returns the hour, minute and optional second without any range check. Length 5 or 8 is
        /// split on any mix of ':', '.' and ',', so "19:59.01" gives [19, 59, 1]. Lengths 4 and 6
        /// are cut into two-digit pairs, and every other length fails.
        /// </summary>
        public static bool CorrectTimeFormat(string time, out int[] result)
        {
            if (String.IsNullOrEmpty(time))
            {
                result = null;
                return false;
            }

            string[] tempSplit;
            //XX:XX or XX.XX or XX,XX
            if (time.Length == 5 || time.Length == 8)
            {
                time = time.Replace(':', '.');
                time = time.Replace(',', '.');
                tempSplit = time.Split('.');
            }
            //XXXX
            else if (time.Length == 4)
            {
                tempSplit = new string[2];
                tempSplit[0] = time.Substring(0, 2);
                tempSplit[1] = time.Substring(2, 2);
            }
            else if (time.Length == 6)
            {
                tempSplit = new string[3];
                tempSplit[0] = time.Substring(0, 2);
                tempSplit[1] = time.Substring(2, 2);
                tempSplit[2] = time.Substring(4, 2);
            }
            else
            {
                result = new int[2];
                return false;
            }

            result = new int[tempSplit.Length];
            for (int i = 0; i < tempSplit.Length; i++)
            {
                // The first part that fails to parse ends the check, leaving the later slots of
                // result at 0.
                if (!Int32.TryParse(tempSplit[i], out result[i])) return false;
            }
            // "12345" has no separator and gives a single number, which is no time.
            return result.Length == 2 || result.Length == 3;
        }


        public override string ToString()
        {
            // Always prints two-digit fields including seconds, so "1412" comes out as "14:12:00".
            return Hour.ToString("00") + ":" + Minute.ToString("00") + ":" + Second.ToString("00");
        }

        public static int Difference(TimeOfDay fromTime, TimeOfDay toTime)
        {
            // From 23:00 to 01:00 takes the wrap branch: 86400 - 82800 + 3600 = 7200 seconds.
            if (toTime.totalSeconds > fromTime.totalSeconds)
                return toTime.totalSeconds - fromTime.totalSeconds;
            // Equal times count as a full day (86400 seconds) rather than 0. An earlier toTime
            // wraps past midnight.
            return MaxSeconds + 1 - fromTime.totalSeconds + toTime.totalSeconds;
        }

        public static TimeOfDay Lerp(TimeOfDay fromTime, TimeOfDay toTime, float phase)
        {
            phase = MathHelper.Clamp(phase, 0, 1f);

            // Measures forward from fromTime, and equal times give 0 here, unlike in Difference.
            // For 23:00 to 01:00, -79200 becomes 7200; at phase 0.5 the sum 82800 + 3600 = 86400
            // wraps through the modulo to 00:00:00.
            float differenceSeconds = toTime.totalSeconds - fromTime.totalSeconds;
            if (differenceSeconds < 0)
                differenceSeconds = MaxSeconds + 1 + differenceSeconds;
            // The cast truncates the offset, so results fall on whole seconds rounded toward
            // fromTime.
            return new TimeOfDay((fromTime.totalSeconds + (int)(differenceSeconds * phase)) % (MaxSeconds + 1));
        }

        public static float InvertLerp(TimeOfDay fromTime, TimeOfDay toTime, TimeOfDay phaseTime)
        {
            // Equal endpoints would divide by zero, so they report the end.
            if (toTime.totalSeconds == fromTime.totalSeconds)
                return 1f;

            // These shifts change by-value copies and write the field directly, skipping the
            // clamp. For 23:00 to 01:00 with 00:00 the values become 82800, 90000 and 86400,
            // giving 3600 / 7200 = 0.5.
            if (toTime.totalSeconds < fromTime.totalSeconds) toTime.totalSeconds += MaxSeconds + 1;

            if (phaseTime.totalSeconds < fromTime.totalSeconds) phaseTime.totalSeconds += MaxSeconds + 1;

            // Times at or beyond toTime, going forward from fromTime, return 1, so results stay
            // within 0 to 1.
            if (phaseTime.totalSeconds >= toTime.totalSeconds) return 1f;

            return (phaseTime.totalSeconds - fromTime.totalSeconds) / (float)(toTime.totalSeconds - fromTime.totalSeconds);
        }

        public static bool IsLater(TimeOfDay time, TimeOfDay than, TimeOfDay zero)
        {
            // Times before zero move a day later, so the day is ordered starting from zero. With
            // zero at 22:00, 01:00 becomes 90000 and outranks 23:30 at 84600.
            if (time.totalSeconds < zero.totalSeconds) time.totalSeconds += MaxSeconds + 1;
            if (than.totalSeconds < zero.totalSeconds) than.totalSeconds += MaxSeconds + 1;

            int difference = time.totalSeconds - than.totalSeconds;

            if (difference > 0) return true;

            return false;
        }

        public static bool IsLaterOrEqual(TimeOfDay time, TimeOfDay than, TimeOfDay zero)
        {
            // Same rotation as IsLater, except that equal times return true.
            if (time.totalSeconds < zero.totalSeconds) time.totalSeconds += MaxSeconds + 1;
            if (than.totalSeconds < zero.totalSeconds) than.totalSeconds += MaxSeconds + 1;

            int difference = time.totalSeconds - than.totalSeconds;

            if (difference >= 0) return true;

            return false;
        }

        /// <summary>
        /// Lets string literals stand in for times, as in the UnitTest calls; a malformed string
        /// throws from the constructor.
        /// </summary>
        public static implicit operator TimeOfDay(string str)
        {
            return new TimeOfDay(str);
        }

        public int CompareTo(TimeOfDay obj)
        {
            // Plain numeric order from midnight, with no wrap or zero point, unlike IsLater.
            return totalSeconds.CompareTo(obj.totalSeconds);
        }

        public static bool operator ==(TimeOfDay a, TimeOfDay b)
        {
            // Equality compares only the second count.
            return a.totalSeconds == b.totalSeconds;
        }

        public static bool operator !=(TimeOfDay a, TimeOfDay b)
        {
            return a.totalSeconds != b.totalSeconds;
        }

        public static string UnitTest()
        {
            // Builds a text report of sample results to be read by eye; nothing is asserted.
            return "\nlerp 1300-1540 0.3  " + Lerp(new TimeOfDay(13, 0, 0), new TimeOfDay(15, 40, 0), 0.3f) +
            "\nlerp 0100-2300 0.5  " + Lerp(new TimeOfDay(1, 0, 0), new TimeOfDay(23, 0, 0), 0.5f) +
            "\nlerp 1300-1540 0.3  " + Lerp(new TimeOfDay(13, 0, 0), new TimeOfDay(15, 40, 0), 0.5f) +
            "\nlerp 2300-0100 0.3  " + Lerp(new TimeOfDay(23, 0, 0), new TimeOfDay(1, 0, 0), 0.3f) +
            "\nlerp 2300-0100 0.5  " + Lerp(new TimeOfDay(23, 0, 0), new TimeOfDay(1, 0, 0), 0.5f) +
            "\nlerp 2300-0100 0.6  " + Lerp(new TimeOfDay(23, 0, 0), new TimeOfDay(1, 0, 0), 0.6f) +

            "\nlarger 1300-1400@ 1200  " + IsLater("1300", "1400", "1200") +
            "\nlarger 1400-1300@ 1200  " + IsLater("1400", "1300", "1200") +
            "\nlarger 1400-1400@ 1200  " + IsLater("1400", "1400", "1200") +

            "\nlargerorequal 1400-1400@ 1200  " + IsLaterOrEqual("1400", "1400", "1200") +
            "\nlargerorequal 100000-235959@ 0000  " + IsLaterOrEqual("100000", "235959", "0000") +
            "\nlargerorequal 235959-100000@ 0000  " + IsLaterOrEqual("235959", "100000", "0000") +
            "\nlargerorequal 0100-2330@ 2200  " + IsLaterOrEqual("0100", "2330", "2200") +

            "\ntostring 1412  " + new TimeOfDay("1412") +
            "\ntostring 141315  " + new TimeOfDay("141315") +
            "\ntostring 19:11  " + new TimeOfDay("19:11") +
            "\ntostring 19:59:01  " + new TimeOfDay("19:59:01") +
            "\ntostring 19:59.01  " + new TimeOfDay("19:59.01");
        }
    }
}
