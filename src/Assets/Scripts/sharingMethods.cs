/// <summary>
/// Ways of sharing, from single apps and email to a general option.
/// </summary>
public enum sharingMethods
{
	Facebook, Whatsapp, Twitter, Puzzle, Email, General
}
