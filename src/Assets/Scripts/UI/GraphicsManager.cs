/*
 * Holds inspector-assigned Text and Image references for singer and venue titles, descriptions and
 * images. The class defines no behaviour of its own.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GraphicsManager : MonoBehaviour
{
    [SerializeField]
    public List<Text> singerTitle;
    [SerializeField]
    public List<Text> venueTitle;

    [SerializeField]
    public List<Text> venueDescription;
    [SerializeField]
    public List<Text> singerDescription;

    [SerializeField]
    public List<Image> singerImage;
    [SerializeField]
    public List<Image> venueImage;
}
