/// <summary>
/// Rebuilds a string by XORing each character's two bytes with a running key and swapping them; a
/// forwards to Decode.
/// </summary>
internal class Module
{
    internal static string a(string encoded, int offset) { return Decode(encoded, offset); }
    internal static string Decode(string encoded, int offset)
    {
        char[] value = encoded.ToCharArray();
        // The key advances twice per character, so each byte meets a different key value.
        int key = 1772522162 + offset;
        for (int position = 0; position < value.Length; position++)
        {
            int index = position;
            char[] chars = value;
            int target = index;
            short code = (short)value[index];
            byte left = (byte)((int)code & 0xFF ^ key++);
            byte right = (byte)(code >> 8 ^ key++);
            // Swapping puts the XORed high byte in the low position and the low byte in the high
            // position.
            byte swap = right;
            right = left;
            left = swap;
            chars[target] = (char)(right << 8 | left);
        }
        // Interning makes equal results share one instance.
        return string.Intern(new string(value));
    }
}
