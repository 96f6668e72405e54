/*
 * Holds one evaluation result: its type, a score and the text that goes with it.
 */
using UnityEngine;

public class EstimateData
{
    public eEstimateType eType;
    public int nScore;
    public string szText;

    public EstimateData(eEstimateType type, int score, string text)
    {
        eType = type;
        nScore = score;
        szText = text;
    }
}
