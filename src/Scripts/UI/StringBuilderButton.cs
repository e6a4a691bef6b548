/*
 * A UI button that, once SetUp gives it SearchEnginePuzzle2, passes itself to the puzzle's
 * AddToString on each click. The puzzle can then read the button's type, value, label text and
 * background color, which are captured at setup. One-time buttons disable themselves before
 * reporting.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StringBuilderButton : MonoBehaviour
{
    [SerializeField]
    private StringBuilderButtonType buttonType;

    [SerializeField]
    private bool oneTimeClick;

    [SerializeField]
    private int value;

    private SearchEnginePuzzle2 puzzle;
    private Button button;
    private string buttonText;
    private Color color;

    public string ButtonText => buttonText;
    public int Value => value;
    public Color Color => color;

    public StringBuilderButtonType StringBuilderButtonType => buttonType;

    public void SetUp(SearchEnginePuzzle2 puzzle2)
    {
        puzzle = puzzle2;
        button = GetComponent<Button>();
        // The color is captured once from the Image, so later tint changes on the button are not
        // reported.
        color = GetComponent<Image>().color;
        button.onClick.AddListener(OnButtonClicked);

        //Assuming only TextmeshPro text will be on child
        buttonText = transform.GetChild(0).GetComponent<TextMeshProUGUI>().text;
    }

    public void OnButtonClicked()
    {
        // Disabling happens before AddToString, so the puzzle can re-enable the button from inside
        // that call if it needs to.
        if (oneTimeClick)
        {
            ToggleInteractState(false);
        }

        puzzle.AddToString(this);
    }

    public void ToggleInteractState(bool value)
    {
        button.interactable = value;
    }
}
