/*
 * Tests, sets and clears bits on an enum value by boxing it to int and back, so T must be
 * int-backed or the casts throw.
 */
namespace SelteTec.DRANEDOR.Utils
{
    public static class FlagsHelper
    {
        public static bool IsSet<T>(T flags, T flag) where T : struct
        {
            int flagsValue = (int)(object)flags;
            int flagValue = (int)(object)flag;

            // True when any bit of flag is present, not only when all are, e.g. 0b0110 against
            // 0b0011 gives 0b0010.
            return (flagsValue & flagValue) != 0;
        }

        public static void Set<T>(ref T flags, T flag) where T : struct
        {
            int flagsValue = (int)(object)flags;
            int flagValue = (int)(object)flag;

            flags = (T)(object)(flagsValue | flagValue);
        }

        public static void Unset<T>(ref T flags, T flag) where T : struct
        {
            int flagsValue = (int)(object)flags;
            int flagValue = (int)(object)flag;

            flags = (T)(object)(flagsValue & (~flagValue));
        }

    }
}
