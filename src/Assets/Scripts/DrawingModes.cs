/// <summary>
/// Lowercase member names; the declaration order sets the underlying values 0 to 3.
/// </summary>
public enum DrawingModes
{
	line, fill, stamp, erase
}
