/// <summary>
/// Identifies each event that EventDispatcher routes.
/// </summary>
public enum EventID
{
    ShowTxtGem,
    ShowTxtHeart,
    ShowTxtHint,
    CheckOverlabGO,
    SttGoPlay,
    SttGoPause,
    SetSTTMagnet,
    ShowPageHang,
    Off_TheRing
}
