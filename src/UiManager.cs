/*
 * Switches between the start, in-game, level-completed and game-over panels and fills their level
 * and score texts from GameManager.instance. The start panel opens first, StartGame hides it and
 * starts GameManager, and each result panel hides or restores the game panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiManager : MonoBehaviour {
    [SerializeField]
    GameObject startPanel;
    [SerializeField]
    GameObject gamePanel;
    [SerializeField]
    GameObject levelCompletedPanel;
    [SerializeField]
    GameObject gameOverPanel;

    public Text levelTxtOnStartPanel;
    public Text currentScoreTxtOnCompetedPanel;
    public Text levelTxtOnCompetedPanel;

    public static UiManager instance;

    private void Start()
    {
        // Assigned in Start rather than Awake, so the instance is reachable only once this Start
        // has run.
        instance = this;

        startPanel.SetActive(true);
        gamePanel.SetActive(false);

        levelTxtOnStartPanel.text = "LEVEL " + GameManager.instance.LEVEL;
    }

    public void StartGame()
    {
        startPanel.SetActive(false);
        gamePanel.SetActive(true);

        GameManager.instance.startGame();
    }

    public void ShowLevelCompletedPanel(bool open)
    {
        if (open)
        {
            levelCompletedPanel.SetActive(true);
            gamePanel.SetActive(false);

            // Score and level are read at the moment the panel opens.
            currentScoreTxtOnCompetedPanel.text = GameManager.instance.score.ToString();
            levelTxtOnCompetedPanel.text = GameManager.instance.LEVEL.ToString();
        }
        else
        {
            levelCompletedPanel.SetActive(false);
            gamePanel.SetActive(true);
        }
    }

    public void ShowGameOverPanel(bool open)
    {
        if (open)
        {
            gameOverPanel.SetActive(true);
            gamePanel.SetActive(false);
        }
        else
        {
            gameOverPanel.SetActive(false);
            gamePanel.SetActive(true);

        }

    }
}
