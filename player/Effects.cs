/*
 * Adds the title screen's hover and animation behaviours to objects that other builders have
 * already made, finding them by path, and then builds a separate scenery root with its own
 * behaviours. It needs TitleButtons/Start and TitleLogo under the title, plus Save and Load
 * buttons and an OptionsMenuManager on the options object. It also needs the credits bar that
 * BuildExtras creates, so it must run after those builders.
 */
using UnityEngine;
using UnityEngine.UI;
using static Build;

// Effects and behaviours placed in the scenes as the scene file places them: hover effects on the
// title and options menu, a config toggle, and the title's scenery
public static partial class Scenes
{
    private static void BuildEffects(GameObject title, GameObject options, Camera camera)
    {
        GameObject start = title.transform.Find("TitleButtons/Start").gameObject;
        ButtonHover hover = start.AddComponent<ButtonHover>();
        hover.hoverImages = new[] { Image("HoverLeft", start, false, Sprite("Sparkle")), Image("HoverRight", start, false, Sprite("Sparkle")) };

        UILerp slide = Image("LogoShine", title.transform.Find("TitleLogo").gameObject, true, Sprite("Shine")).gameObject.AddComponent<UILerp>();
        // The shine's start and end markers are children of the title, not of the logo, so their
        // positions (-300, 50) and (300, 50) are in the title's local space.
        slide.startPosition = Obj("ShineStart", title).transform;
        slide.startPosition.localPosition = new Vector3(-300, 50, 0);
        slide.endPosition = Obj("ShineEnd", title).transform;
        slide.endPosition.localPosition = new Vector3(300, 50, 0);
        slide.speed = 600f;
        slide.delay = 0.5f;

        foreach (string entry in new[] { "Save", "Load" })
        {
            Button button = options.transform.Find(entry).GetComponent<Button>();
            OptionButton option = button.gameObject.AddComponent<OptionButton>();
            // The unhovered sprite is copied from the button's current image, so the button must
            // already have its sprite when this runs.
            option.unhoveredSprite = button.image.sprite;
            option.hoverSprite = Sprite(entry + "Hover", 120, 44);
            option.hoverImageOffset = 10f;
            option.hoverImageVerticalOffset = 2f;
            option.menuManager = options.GetComponent<OptionsMenuManager>();
        }

        Toggle fullScreen = Image("FullScreen", options, true, Sprite("ToggleBox")).gameObject.AddComponent<Toggle>();
        ToggleMouseOver toggleHover = fullScreen.gameObject.AddComponent<ToggleMouseOver>();
        toggleHover.toggle = fullScreen;
        toggleHover.toggleImage = fullScreen.GetComponent<Image>();
        // One Image serves both as the toggle's graphic and as the hover component's checkmark.
        fullScreen.graphic = toggleHover.checkmark = Image("Checkmark", fullScreen.gameObject, true, Sprite("Check"));

        // With no parent, the scenery becomes a scene root of its own, outside the title
        // hierarchy.
        GameObject scenery = Obj("TitleScenery");
        RotateBehaviour crystal = Obj<RotateBehaviour>("Crystal", scenery);
        crystal.transform.localPosition = new Vector3(0, 5, 10);
        crystal.RotationAmount = new Vector3(0, 45, 0);
        LookAtBehaviour eye = Obj<LookAtBehaviour>("Eye", scenery);
        eye.Target = crystal.transform;
        Obj<LookAtCameraBehaviour>("Banner", scenery).transform.localPosition = new Vector3(10, 3, 10);
        camera.transform.localPosition = new Vector3(0, 1, -10);
        Obj<Renderer>("Clouds", scenery).gameObject.AddComponent<ScrollBehaviour>().uvAnimationRate = new Vector2(0.1f, 0.05f);

        // This path must match the names BuildExtras gives the extras, menu, credits and bar
        // objects.
        Scrollbar credits = title.transform.Find("Extras/ExtrasMenu/Credits/CreditsBar").GetComponent<Scrollbar>();
        Set(credits.gameObject.AddComponent<ScrollScript>(), "scroll", credits);
    }
}
