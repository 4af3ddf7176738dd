/*
 * Runs when a scene is left and branches on SceneArgs.SceneIndex again. Only scene 1 has work to
 * do. Each UI panel, the spawner and the item manager are found the same way EnterSceneCommand
 * found them, and UnRegisterEvents is called on each one directly. Then every pooled object is
 * returned with ObjectPool.UnspawnAll. Scenes 0 and 2 and any other index do nothing on exit.
 */
using UnityEngine;

public class ExitSceneCommand : Controller
{
    public override void Execute(object data)
    {
        // Data that is not SceneArgs becomes null here and fails at the switch.
        SceneArgs sceneArgs = data as SceneArgs;
        switch (sceneArgs.SceneIndex)
        {
            case 0:
                {
                    break;
                }
            case 1:
                {
                    // This list matches the one in EnterSceneCommand.
                    GameObject.FindGameObjectWithTag("UI").GetComponent<UICanvas>().UnRegisterEvents();
                    // Each lookup repeats FindGameObjectWithTag and Find. A panel missing from the
                    // hierarchy throws, which skips every later unregistration and the pool
                    // clean-up.
                    GameObject.FindGameObjectWithTag("UI").transform.Find("Start").GetComponent<UIStart>().UnRegisterEvents();
                    GameObject.FindGameObjectWithTag("UI").transform.Find("Run").GetComponent<UIRun>().UnRegisterEvents();
                    GameObject.FindGameObjectWithTag("UI").transform.Find("Pause").GetComponent<UIPause>().UnRegisterEvents();
                    GameObject.FindGameObjectWithTag("UI").transform.Find("End").GetComponent<UIEnd>().UnRegisterEvents();
                    GameObject.FindGameObjectWithTag("UI").transform.Find("Shop").GetComponent<UIShop>().UnRegisterEvents();
                    GameObject.FindGameObjectWithTag("UI").transform.Find("End").transform.Find("Gift").GetComponent<UIGift>().UnRegisterEvents();
                    GameObject.FindGameObjectWithTag("UI").transform.Find("Role").GetComponent<UIRole>().UnRegisterEvents();
                    GameObject.FindGameObjectWithTag("UI").transform.Find("Unlock").GetComponent<UIUnlock>().UnRegisterEvents();
                    GameObject.FindGameObjectWithTag("UI").transform.Find("Sign").GetComponent<UISign>().UnRegisterEvents();
                    GameObject.FindGameObjectWithTag("UI").transform.Find("Setting").GetComponent<UISetting>().UnRegisterEvents();               
                    GameObject.FindGameObjectWithTag("UI").transform.Find("RedeemCode").GetComponent<UIRedeemCode>().UnRegisterEvents();
                    GameObject.FindGameObjectWithTag("UI").transform.Find("GoodComment").GetComponent<UIGoodComment>().UnRegisterEvents();
                    GameObject.FindGameObjectWithTag("UI").transform.Find("Rank").GetComponent<UIRank>().UnRegisterEvents();

                    GameObject.FindGameObjectWithTag("Spawner").GetComponent<Spawner>().UnRegisterEvents();
                    GameObject.FindGameObjectWithTag("ItemManager").GetComponent<ItemManager>().UnRegisterEvents();

                    // Clearing the pool last takes back every pooled object still out in the scene
                    // before the scene is left.
                    ObjectPool.Instance.UnspawnAll();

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
