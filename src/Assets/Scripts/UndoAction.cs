public enum UndoAction
{
	createobject, createfillobject, changecolor, move, removestamp, removesymmetrylines
}
