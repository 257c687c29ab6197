/*
 * Switches the main screen between lobby and game. SetUIMode toggles the grid, play button, top
 * background and incubator and scrolls the background. The setters write the depth, moves and best
 * depth counters as two-digit text, and best depth is read from the "Depth" PlayerPrefs key each
 * time it is shown.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class GameUi : MonoBehaviour
{
    [SerializeField] private TextMeshPro _meterText;
    [SerializeField] private TextMeshPro _movesText;
    [SerializeField] private TextMeshPro _bestDepthText;
    [SerializeField] private ScollBackground _scollBackground;
    [SerializeField] private GameObject _gameMode;
    [SerializeField] private GameObject _lobbyMode;
    [SerializeField] private GameObject _gridGame;
    [SerializeField] private Image _topBg;
    [SerializeField] private IncubatorController _incubator;
    [SerializeField] private GameObject _playButton;

    public void SetUIMode(UIMode mode,float delay=0)
    {
        switch (mode)
        {
            case UIMode.Game:

                // Game mode scrolls the background to depth 0 and lobby mode to -1, both over 0.5
                // seconds after the optional delay.
                SetDepthBackground(0, 0.5f,0,delay);
                _gridGame.SetActive(true);
                _playButton.SetActive(false);
                _incubator.GoToTop();
                _topBg.DOFade(1f, 0.4f);
                ShowBestDig();
                _lobbyMode.SetActive(false);
                break;
            case UIMode.Lobby:
                _lobbyMode.SetActive(true);
                SetDepthBackground(-1, 0.5f,0,delay);
                _topBg.DOFade(0f, 0.4f);
                // The play button is shrunk to zero and regrows after 0.6 seconds with an
                // overshooting ease, so it pops in once the lobby transition is under way.
                _playButton.transform.localScale=Vector3.zero;
                _playButton.gameObject.SetActive(true);
                _playButton.transform.DOScale(Vector3.one,0.6f).SetDelay(0.6f).SetEase(Ease.OutBack);
                _gridGame.SetActive(false);
                _incubator.GoToBottom();
                break;
        }
    }

    public void SetDepthBackground(int depth, float duration, float sizeYBrick = 0, float delay = 0)
    {
        _scollBackground.SetDepthBackground(depth, duration, sizeYBrick, delay);
    }

    public void SetMoves(int moves)
    {
        // Single digits get a leading zero: 7 shows "07", 12 shows "12".
        if (moves >= 10)
        {
            _movesText.text = moves + "";
        }
        else
        {
            _movesText.text = "0" + moves;
        }
    }

    public void ShowBestDig()
    {
        // A missing or non-positive best depth shows "00".
        if (PlayerPrefs.GetInt("Depth") > 0)
        {
            var bestDigs = PlayerPrefs.GetInt("Depth");
            if (bestDigs >= 10)
            {
                SetBestDigging(bestDigs.ToString());
            }
            else
            {
                SetBestDigging("0" + bestDigs);
            }
        }
        else
        {
            _bestDepthText.text = "00";
        }
    }

    public void SetBestDigging(string text)
    {
        _bestDepthText.text = text;
    }

    public void SetDepth(int depth)
    {
        if (depth >= 10)
        {
            _meterText.text = depth.ToString();
        }
        else
        {
            _meterText.text = "0" + depth.ToString();
        }
        // Re-reads the stored best depth after every depth change, so both counters update
        // together.
        ShowBestDig();
    }

    public void SetDepthPosition(float x)
    {
        // A zero-duration tween places the text at once.
        _meterText.transform.DOLocalMoveX(x, 0);
    }

    public void SetMovesPositions(float x)
    {
        _movesText.transform.DOLocalMoveX(x, 0);
    }

    public void ResetScene()
    {
        // Reloading the active scene by name restarts it from its initial state.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
