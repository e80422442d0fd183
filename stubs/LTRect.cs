// Stand-in for the tweening library's rect holder: the constructor and rect that the game calls.
using UnityEngine;

public class LTRect
{
    public Rect rect;
    public LTRect(float x, float y, float width, float height) => rect = new Rect(x, y, width, height);
}
