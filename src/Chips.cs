/*
 * Holds one grid piece's board position, its type string and per-piece flags. SwapColumnRow
 * exchanges the Row and Column values of two pieces, and IsSameType matches two pieces by their
 * Type text.
 */
using UnityEngine;
using System;
using Actions;

public class Chips : MonoBehaviour {

    public MatchThreeGenerator.BombsType BombsType { get; set; }

    public int Column { get; set; }
    public int Row { get; set; }
    public int moveDistance { get; set; }

    public string Type { get; set; }

    public bool AObject;
    public bool HintMoveChip;

    public int NewRow;
    public int NewColumn;

    public float timerToHide;

    public bool destroyMeTwice;

    public bool canAnimate = true;

    public static void SwapColumnRow(Chips a, Chips b)
    {
        int aRow = a.Row;
        a.Row = b.Row;
        b.Row = aRow;

        int aColumn = a.Column;
        a.Column = b.Column;
        b.Column = aColumn;
    }
    public bool IsSameType(Chips otherChip)
    {
        if (otherChip == null)
        {
            throw new System.ArgumentException("otherChip");
        }
        // The comparison is culture-sensitive and case-sensitive. Two null Types count as equal,
        // while a null argument chip throws above.
        return string.Compare(Type, otherChip.Type) == 0;
    }
    public void playAnchorAnim(Coroutine cor) {
    }
}
