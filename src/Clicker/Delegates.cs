namespace Clicker
{
    public delegate void OnUIStateChanged(UIState state);
    public delegate void OnTimeLoaded();
    public delegate void OnSettingsChanged();
    public delegate void OnPlayerDataChanged();
    public delegate void OnNewCreatureInCollection(int creatureId);
    public delegate void OnMergeBonusEvent();
    public delegate void OnAuthComplete(bool success);
    public delegate void EpochSelection(int selectedEpochIndex);
}
