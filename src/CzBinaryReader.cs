using System.IO;
using System.Text;

/// <summary>
/// Reads the player record as BinaryWriter writes it: strings length-prefixed in UTF-8, numbers
/// little-endian, bools as one byte.
/// </summary>
public class CzBinaryReader : BinaryReader
{
    public CzBinaryReader(Stream input) : base(input, Encoding.UTF8)
    {
    }
}
