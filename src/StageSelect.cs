/*
 * Runs stage selection. Start indexes every UISprite under stages and picks the hovered stage: a
 * random unlocked ring in one game mode, the last unlocked ring otherwise. It stores that index in
 * the game manager, shows it in the preview, and sends ChangeSprite to every stage so only that
 * one looks selected. Stage presses call SelectionStageChange. Update refreshes the preview when
 * the name label differs and re-sends ChangeSprite each frame.
 */
using UnityEngine;

public class StageSelect : MonoBehaviour {

    public UISprite spriteStage;
    public UILabel stageName;
    public UILabel stageNumber;

    public GameObject stages;
    public GameObject[] internalList;

    public GameObject stagePanel;
    int pHoverIndex = 0;
	// Use this for initialization
	void Start () {

        int counter = 0;
        UISprite[] spritesFromChilds = stages.GetComponentsInChildren<UISprite>();

        internalList = new GameObject[spritesFromChilds.Length];

        foreach (UISprite unit in spritesFromChilds)
        {
            // Each UISprite found must carry a StageUnit as well, since its index is set here.
            unit.GetComponent<StageUnit>().index = counter;
            internalList[counter++] = unit.gameObject;
        }

        if (Singletone<GameManager>.instance.getModeGame())
        {
            // The integer Range excludes its max, so with 3 unlocked rings the index is 0, 1 or 2.
            pHoverIndex = Random.Range(0, Singletone<GameManager>.instance.getUnlocksRings());
        }
        else
        {
            pHoverIndex = Singletone<GameManager>.instance.getUnlocksRings() - 1;
        }



        Singletone<GameManager>.instance._indexScenarioSelected  = pHoverIndex;

        // Sprite names are the 1-based index in two digits, e.g. index 4 gives "05".
        spriteStage.spriteName = (pHoverIndex + 1).ToString("00");
        spriteStage.MarkAsChanged();

        stageNumber.text = "Stage " + (pHoverIndex + 1).ToString("0");
        stageName.text = Singletone<GameManager>.instance._stagesNames[pHoverIndex];

        for (int i = 0; i < internalList.Length; i++)
        {
            internalList[i].SendMessage("ChangeSprite", (i == pHoverIndex) );
        }
	}

    void Update()
    {
        if (stageName.text != Singletone<GameManager>.instance._stagesNames[pHoverIndex])
        {
            spriteStage.spriteName = (pHoverIndex + 1).ToString("00");
            spriteStage.MarkAsChanged();

            stageNumber.text = "Stage " + (pHoverIndex + 1).ToString("0");
            stageName.text = Singletone<GameManager>.instance._stagesNames[pHoverIndex];
        }
        for (int i = 0; i < internalList.Length; i++)
        {
            internalList[i].SendMessage("ChangeSprite", (i == pHoverIndex));
        }
    }

    public void SelectionStageChange(int _index)
    {
        pHoverIndex = _index ;

        Singletone<GameManager>.instance._indexScenarioSelected = pHoverIndex;

        stagePanel.SetActive(true);
        Debug.Log("Stage Change - Index: " + pHoverIndex + " - Stage: " + Singletone<GameManager>.instance._stagesNames[pHoverIndex]);
    }
}
