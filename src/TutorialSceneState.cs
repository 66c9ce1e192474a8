/// <summary>
/// Tutorial state. The tutorial scene calls m_AppController.TutorialCompleted when it ends.
/// </summary>
public class TutorialSceneState : AppStateBase
{
    public TutorialSceneState(AppStatesManager AppStatesManager) : base(AppStatesManager, "TutorialScene", false)
    {
    }
}
