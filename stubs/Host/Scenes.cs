// The host's scenes and prefabs: what the Unity editor keeps in .unity and .prefab files, built in
// code with the Inspector values the game's scripts expect.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>Builds the scene of a build index; the engine calls it on every load.</summary>
    public static void Build(int index)
    {
        if (index == 0) BuildStart();
        else if (index == 1) BuildGame();
    }

    /// <summary>The prefabs that Resources.Load("Prefabs/...") and the Inspector hand out.</summary>
    public static void RegisterPrefabs()
    {
        Resources.RegisterPrefab("Prefabs/Target", Engine.BuildPrefab(() =>
        {
            var go = new GameObject("Target", typeof(Target), typeof(SphereCollider), typeof(Rigidbody)) { tag = "Target" };
            // Unity cannot add the abstract Renderer class itself, but this stub engine accepts it
            // where a real scene would hold a concrete renderer.
            Child(go, "mesh", typeof(Renderer));
            var target = go.GetComponent<Target>();
            target.fx_circle = new GameObject("fx_circle", typeof(ParticleSystem));
            target.fx_dead = new GameObject("fx_dead", typeof(ParticleSystem));
            return go;
        }));
        foreach (string name in new[] { "CoinPoint", "Coin" })
            Resources.RegisterPrefab("Prefabs/" + name, Engine.BuildPrefab(() =>
            {
                var go = new GameObject(name, typeof(Coin), typeof(SphereCollider), typeof(Renderer));
                var coin = go.GetComponent<Coin>();
                coin.isLeadPoint = name == "CoinPoint";
                coin.scale = 1;
                return go;
            }));
        Resources.RegisterPrefab("Prefabs/Block0", Engine.BuildPrefab(() => new GameObject("Block0", typeof(Block), typeof(Renderer))));
    }

    static void BuildStart()
    {
        var game = new GameObject("Game", typeof(Game), typeof(Utilities));
        game.tag = "GameController";

        var loading = new GameObject("Loading", typeof(RectTransform), typeof(UILoading)) { tag = "Loading" };
        Wire(loading.GetComponent<UILoading>());
        loading.GetComponent<UILoading>().tips.SetActive(false);
        loading.GetComponent<UILoading>().UninstInfo.text = "健康游戏忠告";

        new GameObject("SDKInteractive", typeof(SDKInteractive)) { tag = "SDKInteractive" };
    }

    static void BuildGame()
    {
        // UI: the canvas with every panel, all but Start hidden until shown.
        var ui = new GameObject("UI", typeof(RectTransform), typeof(UICanvas), typeof(Notification)) { tag = "UI" };
        var canvas = ui.GetComponent<UICanvas>();
        canvas.tipsAnimPre = Engine.BuildPrefab(() =>
        {
            var go = new GameObject("tipsAnim", typeof(RectTransform), typeof(GetResAnim));
            Wire(go.GetComponent<GetResAnim>());
            return go;
        });
        Wire(canvas);
        foreach (GameObject plane in new[] { canvas.energyAnimation, canvas.energyPlane, canvas.shareAwardTipsPlane, canvas.lostPlane }) plane.SetActive(false);
        foreach (Text text in new[] { canvas.txt_energyInfo, canvas.txt_energyTime }) text.transform.SetParent(canvas.energyPlane.transform, false);

        var start = Panel(ui, "Start", typeof(UIStart), true);
        Wire(start.GetComponent<UIStart>());

        var run = Panel(ui, "Run", typeof(UIRun), false).GetComponent<UIRun>();
        run.perfectPre = Engine.BuildPrefab(() =>
        {
            var go = new GameObject("perfect", typeof(RectTransform), typeof(Perfect), typeof(Image));
            var perfect = go.GetComponent<Perfect>();
            Wire(perfect);
            perfect.perfectColor = Colors(3, 0.8f, 1f);
            perfect.textColor = Colors(3, 0.3f, 1f);
            return go;
        });
        Wire(run);

        Wire(Panel(ui, "Pause", typeof(UIPause), false).GetComponent<UIPause>());

        var end = Panel(ui, "End", typeof(UIEnd), false);
        var gift = Child(end, "Gift", typeof(RectTransform), typeof(UIGift)).GetComponent<UIGift>();
        gift.imgBtnGift = Child(gift.gameObject, "imgBtnGift", typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Image>();
        gift.imgBtnGift.GetComponent<Button>().onClick.AddListener(ui.GetComponent<Notification>().OnClickGift);
        Wire(gift);
        var uiEnd = end.GetComponent<UIEnd>();
        uiEnd.transGift = gift.transform;
        Wire(uiEnd);
        Fill(uiEnd.box, 5);

        var shop = Panel(ui, "Shop", typeof(UIShop), false).GetComponent<UIShop>();
        shop.buyItems = Many<Button>(shop.gameObject, "buyItem", 6);
        shop.hotTips = Many<Image>(shop.gameObject, "hotTip", 3);
        shop.txt_hotTips = Many<Text>(shop.gameObject, "txt_hotTip", 3);
        shop.m_colMask = new Color(0, 0, 0, 0.6f);
        Wire(shop);
        Fill(shop.box.gameObject, 6);

        var role = Panel(ui, "Role", typeof(UIRole), false).GetComponent<UIRole>();
        role.m_role = Engine.BuildPrefab(() => new GameObject("role", typeof(RectTransform), typeof(Button), typeof(Image)));
        role.m_colMask = new Color(0, 0, 0, 0.6f);
        Wire(role);

        var unlock = Panel(ui, "Unlock", typeof(UIUnlock), false).GetComponent<UIUnlock>();
        unlock.transBtnNewRole = Child(unlock.gameObject, "transBtnNewRole", typeof(RectTransform), typeof(Image)).transform;
        unlock.m_colMask = new Color(0, 0, 0, 0.6f);
        Wire(unlock);

        var sign = Panel(ui, "Sign", typeof(UISign), false).GetComponent<UISign>();
        sign.btn_Sign = Many<Button>(sign.gameObject, "btn_Sign", 7);
        sign.btn_Free = Many<Button>(sign.gameObject, "btn_Free", 7);
        sign.img_SignsOk = Many<Image>(sign.gameObject, "img_SignsOk", 7).Select(i => i.gameObject).ToArray();
        sign.img_icon = new Sprite[0];
        Wire(sign);
        Fill(sign.box, 7);

        Wire(Panel(ui, "Setting", typeof(UISetting), false).GetComponent<UISetting>());
        Wire(Panel(ui, "RedeemCode", typeof(UIRedeemCode), false).GetComponent<UIRedeemCode>());
        var comment = Panel(ui, "GoodComment", typeof(UIGoodComment), false).GetComponent<UIGoodComment>();
        var stars = comment.gameObject.AddComponent<ToggleGroup>();
        comment.tog_types = Many<Toggle>(comment.gameObject, "tog_type", 5).Select(t => { t.group = stars; return t.gameObject; }).ToArray();
        Panel(ui, "Rank", typeof(UIRank), false);

        // The world: the ball, the camera with the deadline behind its view, background, platforms.
        var player = new GameObject("Player", typeof(Player), typeof(SphereCollider), typeof(Rigidbody)) { tag = "Player" };
        foreach (PlayerInfo info in Singleton<StaticData>.Instance.PlayerInfo.Values)
            Child(player, info.name, typeof(Renderer));

        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 20, 25);
        var deadline = Child(camera, "deadline", typeof(BoxCollider), typeof(Rigidbody));
        deadline.tag = "EdgeEnd";
        deadline.transform.localPosition = new Vector3(0, -20, -16);
        deadline.GetComponent<BoxCollider>().size = new Vector3(60, 10, 1);

        var bg = new GameObject("BG", typeof(Background)) { tag = "BG" };
        Child(bg, "bg", typeof(Renderer));
        bg.GetComponent<Background>().col_bakcground_top = Colors(DynamicData.Col_Max, 0.3f, 1f);
        bg.GetComponent<Background>().col_bakcground_buttom = Colors(DynamicData.Col_Max, 0.5f, 0.7f);

        var items = new GameObject("ItemManager", typeof(ItemManager)) { tag = "ItemManager" };
        Child(items, "Coins");
        var manager = items.GetComponent<ItemManager>();
        manager.m_target = Resources.Load<GameObject>("Prefabs/Target");
        manager.m_crystal_point = Resources.Load<GameObject>("Prefabs/CoinPoint");
        manager.col_target = Colors(DynamicData.Col_Max, 0.6f, 0.9f);
        manager.col_target_change = Colors(DynamicData.Col_Max, 0.9f, 0.6f);
        manager.col_dead = Color.gray;

        new GameObject("Spawner", typeof(Spawner)) { tag = "Spawner" };
    }

    static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        // Under a UI parent, Unity's new GameObject still gets a plain Transform, but here the
        // child gets a RectTransform, as objects made by the editor's UI menu items do.
        bool rect = parent.transform is RectTransform && !components.Contains(typeof(RectTransform));
        var go = new GameObject(name, rect ? components.Append(typeof(RectTransform)).ToArray() : components);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static GameObject Panel(GameObject ui, string name, Type view, bool active)
    {
        var go = Child(ui, name, typeof(RectTransform), view);
        go.SetActive(active);
        return go;
    }

    static T[] Many<T>(GameObject parent, string name, int count) where T : Component =>
        Enumerable.Range(0, count).Select(i => Child(parent, name + i, typeof(RectTransform), typeof(Image), typeof(T)).GetComponent<T>()).ToArray();

    static void Fill(GameObject box, int count)
    {
        for (int i = 0; i < count; i++) Child(box, "item" + i, typeof(RectTransform), typeof(Image));
    }

    /// <summary>Distinct colours around the hue circle.</summary>
    static Color[] Colors(int count, float saturation, float value) =>
        Enumerable.Range(0, count).Select(i => Color.HSVToRGB(i / (float)count, saturation, value)).ToArray();

    /// <summary>
    /// Gives each unset GameObject or Component reference of a script (public or [SerializeField])
    /// a child object named after the field, as the Inspector would point it at one.
    /// </summary>
    public static void Wire(Component script)
    {
        for (Type t = script.GetType(); t != typeof(MonoBehaviour) && t != typeof(View); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                // Unity leaves an unassigned reference null. Here each unset GameObject, Transform
                // or Component field gets a new child, so the scripts never see null in such
                // fields.
                if (f.GetValue(script) is UnityEngine.Object o && o != null) continue;
                if (f.FieldType == typeof(GameObject))
                    f.SetValue(script, Child(script.gameObject, f.Name, typeof(RectTransform), typeof(Image)));
                else if (typeof(Transform).IsAssignableFrom(f.FieldType))
                    f.SetValue(script, Child(script.gameObject, f.Name, typeof(RectTransform), typeof(Image)).transform);
                else if (typeof(Component).IsAssignableFrom(f.FieldType))
                    f.SetValue(script, Child(script.gameObject, f.Name, typeof(RectTransform), f.FieldType).GetComponent(f.FieldType));
            }
    }
}
