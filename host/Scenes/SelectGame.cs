// Scene SelectGame: the game picker (GenerateGameButtons on a canvas) and the persistent
// service controllers (analytics, ads, billing, downloads, push, sharing).
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static class SelectGameScene
{
    [Scene("SelectGame", 0)]
    static void Build()
    {
        MainCamera();
        EventSystem();
        var canvas = Canvas();

        // Games is the 1000 by 1400 container at the canvas centre that is handed to the picker as
        // ButtonsParent.
        var games = UI("Games", canvas, 0, 0, 1000, 1400);
        // The row template is built without a parent and turned into a prefab; the object with its
        // HorizontalLayoutGroup is what the picker receives as HoriLayoutGroup.
        var row = Prefab(UI("Row", null, 0, 0, 1000, 300, typeof(HorizontalLayoutGroup)).gameObject);

        var picker = Obj("GenerateGameButtons", canvas).AddComponent<GenerateGameButtons>();
        picker.NumberOfColumns = 2;
        picker.NumberOfRows = 4;
        // Set returns the picker, so the calls chain; each name must match a field or writable
        // property of GenerateGameButtons or a base type, or Set throws MissingMemberException.
        picker.Set("ButtonsParent", games)
            .Set("HoriLayoutGroup", row)
            .Set("MultiGameJSON", TextResource("MultiGameJSON"))
            .Set("NumberOfCoins", Text(canvas, "Coins", "", 0, 850, 400, 80));
        // i runs from 1 to 7, so PrefabType1 to PrefabType7 each get their own prefab, GameButton1
        // to GameButton7.
        for (int i = 1; i <= 7; i++) picker.Set("PrefabType" + i, GameButtonPrefab("GameButton" + i));

        Obj("DevToDevController").AddComponent<DevToDevController>();
        Obj("AdvertiseController").AddComponent<AdvertiseController>();
        Obj("IAPController").AddComponent<IAPController>();
        Obj("FirebaseController").AddComponent<FirebaseController>();
        Obj("AmplitudeController").AddComponent<AmplitudeController>();
        Obj("GameAnalyticsController").AddComponent<GameAnalyticsController>();
        Obj("OneSignalController").AddComponent<OneSignalController>();
        Obj("BranchController").AddComponent<BranchController>();
    }

    static GameObject GameButtonPrefab(string name)
    {
        // Each button's root is its 480 by 300 background Image, with Button and GameButton on the
        // same object.
        var rt = UI(name, null, 0, 0, 480, 300, typeof(Image), typeof(Button), typeof(GameButton));
        var lockObject = Image(rt, "Lock", "Lock").gameObject;
        rt.GetComponent<GameButton>()
            .Set("ThisBackground", rt.GetComponent<Image>())
            .Set("DisplayNameImage", Image(rt, "DisplayName", null, 0, -100, 400, 80))
            .Set("DescriptionImage", Image(rt, "Description", null, 0, -40, 400, 60))
            .Set("IconImage", Image(rt, "Icon", null, 0, 60, 160, 160))
            .Set("DefaultLockObject", lockObject);
        return Prefab(rt.gameObject);
    }
}
