using UnityEngine;

/// <summary>
/// One entry of a rank list; RankHighlighter enlarges the label of the centred one.
/// </summary>
public class RankItem : MonoBehaviour
{
	public UILabel rankLabel;
}
