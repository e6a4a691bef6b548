/*
 * Builds a Level 2 scene by hand for the derived test classes. Level2Test makes three search
 * puzzles, the article puzzle and the pyramid under the level. It gives them drop zones and terms,
 * word buttons and slots, limiter groups, books and articles, and rotation pieces. It hides the
 * panels that start closed, then calls Play. Completing the article puzzle starts the pyramid.
 * Helpers open the PC after Maija's intro, pick limiter options and run a search, and read Maija's
 * dialog text and the inspection text.
 */
using System.Collections.Generic;
using System.Linq;
using EbpGame.Example;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static StringBuilderButtonType;

namespace EbpGame.Tests;

/// <summary>The Level 2 scene: search puzzles, five articles (2 and 5 right), Maija, the pyramid.</summary>
public abstract class Level2Test : LevelTest
{
    protected Level2 level;
    protected SearchEnginePuzzle1 p1;
    protected SearchEnginePuzzle2 p2;
    protected SearchEnginePuzzle3 p3;
    protected FindArticlesPuzzle articles;
    protected PyramidPuzzle pyramid;
    protected InspectInteraction pc, shelf, stone;
    protected PlaceItemInteraction give;
    protected UiDropZone start;
    protected List<UiDropZone> zones;
    protected List<UiDragable> terms;
    protected Dictionary<string, StringBuilderButton> words = new();
    protected List<LimiterSelectGroup> limiters;
    protected List<ClickableObject> books;
    protected List<RotationPiece> pieces;

    protected Level2Test()
    {
        p1 = Scene.Add<SearchEnginePuzzle1>("Search 1");
        p2 = Scene.Add<SearchEnginePuzzle2>("Search 2");
        p3 = Scene.Add<SearchEnginePuzzle3>("Search 3");
        articles = Scene.Add<FindArticlesPuzzle>("Articles");
        pyramid = Scene.Add<PyramidPuzzle>("Pyramid");
        level = Scene.Level<Level2>("Level2", 2, "Search", true, new List<QuestData> { Scene.Quest(201, "Use the PC") }, p1, p2, p3, articles, pyramid);
        Npc maija = Scene.Fill(Scene.Add<Npc>("Maija"));
        pc = Inspect("PC", level, false);
        // Maija has two dialogs. The first has two lines, which OpenPc walks with two
        // ContinueDialog calls; the second asks for the articles and shows once the inspection
        // after the right search is left.
        Scene.Fill(level.Set("pcInspectTrigger", pc).Set("maijaCharacter", maija)
            .Set("dialogsForMaija", new[] { Scene.Dialog("Maija", "Hi!", "Use the PC."), Scene.Dialog("Maija", "Find the articles.") }));

        var canvas = Scene.Add<Canvas>("Canvas", p1);
        start = Zone("Terms");
        zones = Enumerable.Range(1, 4).Select(i => Zone("Zone " + i)).ToList();
        // Every term starts in the Terms zone and carries its zone's number, 1 to 4, as
        // customValue; terms[i] belongs in zones[i].
        terms = zones.Select((z, i) => Scene.Add<UiDragable>("Term", start).Set("canvas", canvas).Set("customValue", i + 1)).ToList();
        var progress = Scene.Add<Slider>("Progress", p1);
        // The slider counts terms in their own zone, so 4 means all in place.
        progress.maxValue = 4;
        Scene.Fill(p1.Set("startingZone", start).Set("dropZones", zones).Set("dragables", terms).Set("progressSlider", progress)
            .Set("continueButton", Btn(p1, level.StartPuzzle2).gameObject));

        foreach (var (text, type) in new[] { ("ulcer", SearchTerm), ("prevention", SearchTerm), ("AND", And), ("OR", Or) })
        {
            // Only the two search terms are oneTimeClick. A filled slot takes a word's text and
            // its yellow colour, so both the text child and the Image matter.
            var word = words[text] = Scene.Add<StringBuilderButton>(text, p2).Set("buttonType", type).Set("oneTimeClick", type == SearchTerm);
            word.gameObject.AddComponent<Button>();
            word.gameObject.AddComponent<Image>().color = Color.yellow;
            Scene.Add<TextMeshProUGUI>("Text", word).text = text;
        }
        // slots is a lazy query that is enumerated once, by ToArray below. Enumerating it again
        // would add a fresh set of slots to the scene. The required order is term, AND, term.
        var slots = new[] { SearchTerm, And, SearchTerm }.Select(t => Scene.Fill(Scene.Add<Image>("Slot", p2).gameObject.AddComponent<StringBuilderRequieredButton>().Set("requieredButtonType", t)));
        Scene.Fill(p2.Set("allButtons", words.Values.ToArray()).Set("container", Scene.Fill(Scene.Add<AttemptContainer>("Attempt", p2).Set("requieredButtons", slots.ToArray())))
            .Set("continueButton", Btn(p2, level.StartPuzzle3)).Set("correctFeedback", T("It works!")).Set("incorrectFeedback", T("It does not work.")));

        // publication, year, language, peer review
        limiters = new[] { (4, 3), (4, 1), (4, 1), (2, 0) }.Select(g => Limiter(g.Item1, g.Item2)).ToList();
        Button search = Btn(p3, p3.TryDoSearch);
        // The search button starts off and is expected to stay off until all four limiter groups
        // have a pick.
        search.interactable = false;
        Scene.Fill(p3.Set("limiterSelectGroups", limiters).Set("searchButton", search));

        shelf = Inspect("Shelf", articles, true);
        // Five articles with customValue 1 to 5, each inactive at first. Clicking book i passes
        // article i to OnArticelClickedOn.
        books = Enumerable.Range(1, 5).Select(i =>
        {
            var item = Scene.Add<ItemPickUp>("Article", articles).Set("customValue", i).Set("localizedItemName", T("Article " + i));
            item.gameObject.SetActive(false);
            var book = Scene.Add<ClickableObject>("Book", shelf);
            book.OnClickedEvent.AddListener(c => articles.OnArticelClickedOn(item));
            return book;
        }).ToList();
        give = Scene.Add<PlaceItemInteraction>("Give", maija).Set("localizedPrimaryText", T("Give"));
        Scene.Fill(articles.Set("bookShelfs", new[] { shelf }).Set("clickableObjects", books).Set("placeItemInteraction", give)
            .Set("maija", maija.gameObject).Set("pcTrigger", pc).Set("articleInfoUI", Btn(articles, articles.GrabArticelFromShelf).gameObject)
            .Set("correctFolderDialog", Scene.Dialog("Maija", "Yes.")).Set("wrongFolderDialog", Scene.Dialog("Maija", "No."))
            .Set("secretDoorDialog", Scene.Dialog("Maija", "A secret door!")));
        articles.OnPuzzleCompletedEvent.AddListener(pyramid.StartPuzzle);

        // Four pieces with 4 rotation steps each, starting at 3, 3, 3 and 2. A click on a piece's
        // ClickableObject rotates it.
        pieces = new[] { 3, 3, 3, 2 }.Select(s => Scene.Add<RotationPiece>("Piece", pyramid).Set("rotationAmount", 4).Set("startingRotationAmount", s).Set("rotateAxis", UnityEngine.Animations.Axis.Y)).ToList();
        pieces.ForEach(p => p.gameObject.AddComponent<ClickableObject>().OnClickedEvent.AddListener(c => p.RotatePiece()));
        stone = Inspect("Pyramid", pyramid, false);
        Scene.Fill(pyramid.Set("rotationPieces", pieces).Set("interaction", stone).Set("spinAudioClips", new[] { new AudioClip() }));

        // hidden at first
        Hide(level, "pcUI", "searchResultPanel", "noSearchReultPanel", "toManySearchResults", "TooManySearchResults2");
        Hide(p1, "puzzleUi", "continueButton");
        Hide(p2, "puzzleUi", "correctSearchString");
        Hide(p3, "puzzleUI");
        Hide(pyramid, "doorCam");
        give.gameObject.SetActive(false);
        stone.gameObject.SetActive(false);
        // The shelf can't be used until the right search turns its collider on.
        shelf.GetComponent<Collider>().enabled = false;
        Play(level);
    }

    /// <summary>
    /// Level2 table entries keyed by their own text, so the shown text equals the key.
    /// </summary>
    private static UnityEngine.Localization.LocalizedString T(string text) => Scene.Text("Level2", text, text);

    private static void Hide(Component c, params string[] fields)
    {
        foreach (string f in fields) c.Get<GameObject>(f).SetActive(false);
    }

    private UiDropZone Zone(string name)
    {
        var zone = Scene.Add<UiDropZone>(name, p1);
        // A zone is its own object parent, so a term dropped there becomes its child, which the
        // drag test checks through the parent.
        return zone.Set("objectParentTransform", zone.transform);
    }

    /// <summary>
    /// Makes count options, each selecting its own index, and marks options[right] as correct. The
    /// pairs above make 3, 1, 1, 0 the right search.
    /// </summary>
    private LimiterSelectGroup Limiter(int count, int right)
    {
        var group = Scene.Add<LimiterSelectGroup>("Limiter", p3);
        // i is the lambda's parameter, so each option's listener selects its own index. The text
        // sits on the button's object so Pick can click through it.
        var options = Enumerable.Range(0, count).Select(i => Btn(group, () => group.Select(i)).gameObject.AddComponent<TextMeshProUGUI>()).ToList();
        return group.Set("selectButtons", options).Set("correctButton", options[right].gameObject);
    }

    private static InspectInteraction Inspect(string name, Component parent, bool canExit) =>
        Scene.Fill(Scene.Add<InspectInteraction>(name, parent).Set("localizedPrimaryText", T("Use the " + name)).Set("canManualExit", canExit));

    private static Button Btn(Component parent, UnityEngine.Events.UnityAction onClick)
    {
        var button = Scene.Add<Button>("Button", parent);
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// activeInHierarchy, so an object whose parent is hidden counts as hidden too.
    /// </summary>
    protected static bool Shown(Component c, string field) => c.Get<GameObject>(field).activeInHierarchy;
    protected string Said => m.Dialog.Get<TextMeshProUGUI>("dialogTextSmallView").text;
    protected string Inspected => m.Inspection.Get<TextMeshProUGUI>("inspectTextDescription").text;

    // Maija's intro, then the PC
    protected void OpenPc()
    {
        level.StartMaijaIntroDialog();
        m.Dialog.ContinueDialog();
        m.Dialog.ContinueDialog();
        Use(pc);
    }

    protected void Pick(int group, int option) => Click(limiters[group].Get<List<TextMeshProUGUI>>("selectButtons")[option]);

    /// <summary>
    /// Needs four picks, one per group; fewer throws IndexOutOfRangeException. It waits 0.3 s after
    /// the click for the result to show.
    /// </summary>
    protected void Search(params int[] picks)
    {
        for (int i = 0; i < 4; i++) Pick(i, picks[i]);
        Click(p3.Get<Button>("searchButton"));
        Run(0.3f);
    }
}

/// <summary>Search puzzle 1, terms dragged into their zones.</summary>
public class SearchPuzzle1Tests : Level2Test
{
    private float Progress => p1.Get<Slider>("progressSlider").value;

    // a drag as the EventSystem sends it; no zone: dropped outside
    private static void Drag(UiDragable term, UiDropZone to)
    {
        // pointerDrag names the term, so the zone's OnDrop can find what is dropped.
        var e = new PointerEventData { pointerDrag = term.gameObject };
        term.OnBeginDrag(e);
        term.OnDrag(e);
        to?.OnDrop(e);
        term.OnEndDrag(e);
    }

    [Fact]
    public void TermsCountInTheirZoneAndAllInPlaceComplete()
    {
        OpenPc();
        Assert.True(Shown(p1, "puzzleUi"));
        // Term 0 is in the wrong zone and term 1 in its own, so progress is 1. Dropping term 1
        // outside then leaves it in zone 1.
        Drag(terms[0], zones[1]);
        Drag(terms[1], zones[1]);
        Assert.Equal(1, Progress);
        Drag(terms[1], null);
        Assert.Equal(zones[1].transform, terms[1].transform.parent);
        Run(1f);
        // Plays so far are cleared after 1 s, so the next count holds only the drop back to Terms.
        var sounds = m.Audio.Get<AudioSource>("uiAudioSource").Played;
        sounds.Clear();
        Drag(terms[1], start);
        Assert.Equal(0, Progress);
        Assert.Single(sounds); // one drop, one sound
        // Terms go to their zones one at a time, and the continue button stays hidden until the
        // fourth brings progress to 4.
        for (int i = 0; i < 4; i++)
        {
            Assert.False(Shown(p1, "continueButton"));
            Drag(terms[i], zones[i]);
            Assert.Equal(i + 1, Progress);
        }
        Click(p1.Get<GameObject>("continueButton").transform);
        Assert.False(Shown(p1, "puzzleUi"));
        Assert.True(Shown(p2, "puzzleUi"));
    }
}

/// <summary>Search puzzle 2, the search string built from words.</summary>
public class SearchPuzzle2Tests : Level2Test
{
    private AttemptContainer Attempt => p2.Get<AttemptContainer>("container");
    private string Feedback => Attempt.Get<TextMeshProUGUI>("feedBackText").text;
    private IEnumerable<(string, Color)> Slots => Attempt.Get<List<StringBuilderRequieredButton>>("requieredButtons")
        .Select(s => (s.Get<TextMeshProUGUI>("buttonText").text, s.GetComponent<Image>().color));

    private void Type(params string[] texts)
    {
        foreach (string text in texts) Click(words[text]);
    }

    [Fact]
    public void TheRightStringCompletes()
    {
        level.StartPuzzle2();
        Type("ulcer", "AND");
        Assert.Equal(("AND", Color.yellow), Slots.ElementAt(1));
        Type("prevention");
        Assert.Equal("It works!", Feedback);
        Assert.True(Shown(p2, "correctSearchString"));
        // The reset button can be pressed at 1.3 s and is off by 1.5 s.
        Run(1.3f);
        Assert.True(p2.Get<Button>("resetButton").interactable);
        Run(0.2f);
        Assert.False(p2.Get<Button>("resetButton").interactable);
        Click(p2.Get<Button>("continueButton"));
        Assert.True(Shown(p3, "puzzleUI"));
    }

    [Fact]
    public void AWrongStringSaysSoAndResets()
    {
        level.StartPuzzle2();
        Type("ulcer", "ulcer", "OR", "prevention");
        Assert.Equal("It does not work.", Feedback);
        // After a wrong string every slot is emptied to blank text and white.
        Assert.All(Slots, s => Assert.Equal(("", Color.white), s));
        // After the reset the search terms can be used again, and the reverse order also works.
        Type("prevention", "AND", "ulcer");
        Assert.Equal("It works!", Feedback);
    }
}

/// <summary>Search puzzle 3 (limiters, results) and the Level 2 flow.</summary>
public class SearchPuzzle3AndLevel2Tests : Level2Test
{
    [Fact]
    public void FromTheElevatorToTheRightSearchResults()
    {
        Run(2.1f);
        // 2.1 s after the start the elevator's animator has had exactly one Open trigger.
        Assert.Equal(new[] { "Open" }, level.Get<Door>("elevator").Get<Animator>("animator").Triggers);
        OpenPc();
        Assert.True(Shown(level, "pcUI"));
        Assert.Contains(201, QuestsDone);

        level.StartPuzzle3();
        for (int i = 0; i < 3; i++) Pick(i, 0);
        Assert.False(p3.Get<Button>("searchButton").interactable);
        Search(3, 1, 1, 0);
        Assert.True(Shown(level, "searchResultPanel"));
        Assert.False(Shown(p3, "puzzleUI"));
        // After the right search Maija stands at maijaPoint, and the shelf collider and the give
        // interaction are on. Leaving the inspection then shows her second dialog.
        Assert.Equal(level.Get<Transform>("maijaPoint").localPosition, level.Get<Npc>("maijaCharacter").transform.localPosition);
        Assert.True(shelf.GetComponent<Collider>().enabled && give.gameObject.activeSelf);
        m.Inspection.ExitInspectionPlayerAction();
        Assert.Equal("Find the articles.", Said);
    }

    /// <summary>
    /// Each row changes groups from the right 3, 1, 1, 0. Year 0 or peer review 1 gives no results,
    /// and years 2 and 3 give the two too-many panels. BackToLimiters hides the panel, and the
    /// right search then works.
    /// </summary>
    [Theory]
    [InlineData(3, 0, 1, 0, "noSearchReultPanel")]
    [InlineData(3, 1, 1, 1, "noSearchReultPanel")]
    [InlineData(3, 2, 1, 0, "toManySearchResults")]
    [InlineData(3, 3, 1, 0, "TooManySearchResults2")]
    public void WrongLimitersShowTheirPanel(int publication, int year, int language, int peerReview, string panel)
    {
        level.StartPuzzle3();
        Search(publication, year, language, peerReview);
        Assert.True(Shown(level, panel));
        Assert.False(p3.Get<Button>("searchButton").interactable);
        level.BackToLimiters();
        Assert.False(Shown(level, panel));
        Search(3, 1, 1, 0);
        Assert.True(Shown(level, "searchResultPanel"));
    }

    [Fact]
    public void WrongToolsCostAMinuteAndExplainOnce()
    {
        float time = Time;
        level.TryUseItem(1);
        level.TryUseItem(0);
        // Two wrong tools cost 60 s each, 120 in all. The log holds the last one used (item 0, the
        // old book), while the inspection keeps item 1's feedback. Only after ResetFeedbackValue
        // does item 2 show its own feedback.
        Assert.Equal(time - 120, Time, 0.01f);
        Assert.Equal("Used an old book to search for information.", Log.EntryText);
        Assert.Equal("\n<color=red>AI is not a reliable source of evidence. Search for research articles instead.</color>", Inspected);
        level.ResetFeedbackValue();
        level.TryUseItem(2);
        Assert.EndsWith("evidence.</color>", Inspected);
    }
}

/// <summary>The articles taken from the shelf and handed to Maija.</summary>
public class FindArticlesTests : Level2Test
{
    public FindArticlesTests()
    {
        // Each test starts after the right search, with the inspection left and Maija's articles
        // line continued.
        OpenPc();
        level.StartPuzzle3();
        Search(3, 1, 1, 0);
        m.Inspection.ExitInspectionPlayerAction();
        m.Dialog.ContinueDialog();
    }

    private void Take() => Click(articles.Get<GameObject>("articleInfoUI").transform);

    private void Hand(int article)
    {
        Use(shelf);
        Click(books[article - 1]);
        Take();
        Use(give);
    }

    [Fact]
    public void BothRightArticlesComplete()
    {
        Use(shelf);
        Click(books[1]);
        Assert.Equal("Article 2", Inspected);
        Take();
        // Taking the article hides its book and leaves the player holding it.
        Assert.True(m.Player.IsHoldingItem && !books[1].gameObject.activeSelf);
        Use(give);
        // Giving article 2 empties the hands and Maija says "Yes." The other right article, 5,
        // ends with the secret-door line, the shelf turned off and the pyramid stone shown.
        Assert.Equal((false, "Yes."), (m.Player.IsHoldingItem, Said));
        m.Dialog.ContinueDialog();
        Hand(5);
        Assert.Equal("A secret door!", Said);
        Assert.False(shelf.GetComponent<Collider>().enabled);
        Assert.True(stone.gameObject.activeSelf);
    }

    [Fact]
    public void AWrongArticleCostsAMinute()
    {
        float time = Time;
        // Article 1 is wrong: it costs 60 s and logs a Wrong entry. With only article 2 handed
        // after it, the stone stays hidden.
        Hand(1);
        Assert.Equal(time - 60, Time, 0.01f);
        Assert.Equal(("No.", LogEntryType.Wrong), (Said, Log.EnrtyType));
        m.Dialog.ContinueDialog();
        Hand(2);
        Assert.False(stone.gameObject.activeSelf);
    }
}

/// <summary>The pyramid's pieces turned to 0 open the secret door.</summary>
public class PyramidTests : Level2Test
{
    private List<string> Door => pyramid.Get<Animator>("secretDoor").Triggers;
    private bool Inspecting => m.Inspection.Get<bool>("isInspecting");

    [Fact]
    public void AllPiecesAtZeroOpenTheDoor()
    {
        pyramid.StartPuzzle();
        Use(stone);
        Click(pieces[0]);
        Keyboard.current.digit2Key.Press();
        EngineHost.Step();
        Click(pieces[2]);
        Click(pieces[3]);
        Click(pieces[3]);
        // Piece 3 starts at 2. The two clicks in a row are expected to leave it at 3, and the door
        // opens only after the later click.
        Assert.Equal(3, pieces[3].CurrentRotationValue);
        Run(1.5f);
        Assert.Empty(Door);
        Click(pieces[3]);
        Run(1.5f);
        Assert.Equal(new[] { "Open" }, Door);
        // The player is still inspecting 6.3 s after the last click and has left, with the door
        // camera off, by 6.5 s.
        Run(4.8f);
        Assert.True(Inspecting);
        Run(0.2f);
        Assert.False(Shown(pyramid, "doorCam") || Inspecting);
    }
}
