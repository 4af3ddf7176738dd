/*
 * Runs when a scene is entered and branches on the SceneArgs.SceneIndex it receives. For scene 0
 * it registers the loading view and the SDK view. For scene 1 it initialises GameModel, finds each
 * UI panel, the spawner and the item manager in the scene, registers each one as a view, and then
 * resets the game state. Other scene indexes do nothing. ExitSceneCommand undoes the scene 1
 * registrations, so the two lists must be kept in step.
 */
using UnityEngine;

public class EnterSceneCommand : Controller
{
    public override void Execute(object data)
    {
        // The as cast yields null for anything but SceneArgs, and reading SceneIndex on the next
        // line then throws a NullReferenceException.
        SceneArgs sceneArgs = data as SceneArgs;
        switch (sceneArgs.SceneIndex)
        {
            case 0:
                {
                    RegisterView(GameObject.FindGameObjectWithTag("Loading").GetComponent<UILoading>()); ;
                    RegisterView(GameObject.FindGameObjectWithTag("SDKInteractive").GetComponent<SDKInteractive>());
                    break;
                }
            case 1:
                {
                    // GameModel is initialised here and not at startup, so every run of this
                    // branch starts from fresh model values.
                    GameModel model = GetModel<GameModel>();
                    model.Init();

                    RegisterView(GameObject.FindGameObjectWithTag("UI").GetComponent<UICanvas>());
                    // Panels are found by child name under the object tagged UI. If a child is
                    // renamed or missing, Find returns null and GetComponent throws, which stops
                    // all later registrations.
                    RegisterView(GameObject.FindGameObjectWithTag("UI").transform.Find("Start").GetComponent<UIStart>());
                    RegisterView(GameObject.FindGameObjectWithTag("UI").transform.Find("Run").GetComponent<UIRun>());
                    RegisterView(GameObject.FindGameObjectWithTag("UI").transform.Find("Pause").GetComponent<UIPause>());
                    RegisterView(GameObject.FindGameObjectWithTag("UI").transform.Find("End").GetComponent<UIEnd>());
                    RegisterView(GameObject.FindGameObjectWithTag("UI").transform.Find("Shop").GetComponent<UIShop>());
                    // Gift sits inside the End panel, so it is reached through End and not
                    // directly under UI.
                    RegisterView(GameObject.FindGameObjectWithTag("UI").transform.Find("End").transform.Find("Gift").GetComponent<UIGift>());
                    RegisterView(GameObject.FindGameObjectWithTag("UI").transform.Find("Role").GetComponent<UIRole>());
                    RegisterView(GameObject.FindGameObjectWithTag("UI").transform.Find("Unlock").GetComponent<UIUnlock>());
                    RegisterView(GameObject.FindGameObjectWithTag("UI").transform.Find("Sign").GetComponent<UISign>());
                    RegisterView(GameObject.FindGameObjectWithTag("UI").transform.Find("Setting").GetComponent<UISetting>());                    
                    RegisterView(GameObject.FindGameObjectWithTag("UI").transform.Find("RedeemCode").GetComponent<UIRedeemCode>());
                    RegisterView(GameObject.FindGameObjectWithTag("UI").transform.Find("GoodComment").GetComponent<UIGoodComment>());
                    RegisterView(GameObject.FindGameObjectWithTag("UI").transform.Find("Rank").GetComponent<UIRank>());

                    RegisterView(GameObject.FindGameObjectWithTag("Spawner").GetComponent<Spawner>());
                    RegisterView(GameObject.FindGameObjectWithTag("ItemManager").GetComponent<ItemManager>());
                    // The state change comes last, after the spawner and item manager above are
                    // already registered.
                    Game.Instance.ChangeState(GameState.Null);

                    break;
                }
            case 2:
                {
                    break;
                }
            default:
                {
                    break;
                }
        }
    }
}
