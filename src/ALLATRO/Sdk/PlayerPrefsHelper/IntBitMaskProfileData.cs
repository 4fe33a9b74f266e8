/*
 * Treats the stored int as 32 flags and saves after each change; bits 32 and above are ignored by
 * the setters and read as off.
 */
namespace ALLATRO.Sdk.PlayerPrefsHelper
{
    public class IntBitMaskProfileData: IntProfileData
    {
        public IntBitMaskProfileData(string tag, int defaultValue) : base(tag, defaultValue)
        {
        }

        public void turnOn(int bit)
        {
            if (bit < 32)
            {
                // For data 5 (binary 101), turnOn(1) saves 7, and a following turnOff(0) saves 6.
                Save(data | (1 << bit));
            }
        }

        public void turnOff(int bit)
        {
            if (bit < 32)
            {
                Save(data & ~(1 << bit));
            }
        }

        public bool isOn(int bit)
        {
            if (bit < 32)
            {
                if(((data >> bit) & 0x01) == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return false;
            }
        }
    }
}
