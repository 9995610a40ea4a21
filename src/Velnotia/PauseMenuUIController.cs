/*
 * Pause menu with three button handlers. Each plays a click sound, resumes the game through
 * GameController and closes the window. Restart and main menu also show ads. Awake publishes the
 * instance in the static Instance field.
 */
namespace Velnotia
{
    public class PauseMenuUIController : AbstractUIConroller
    {
        public static PauseMenuUIController Instance;

        private void Awake()
        {
            Instance = this;
        }


        public void RestartBtnAction()
        {
            GlobalAudioManager.PlaySound("click");
            // Restart is requested before ResumeGame, so the game is unpaused right after being
            // reset.
            GameController.Instance.RestartGame();
            GameController.Instance.ResumeGame();
            
            GeneralActions.Instance.ShowAds();
            Close();
        }


        public void ResumeBtnAction()
        {
            GlobalAudioManager.PlaySound("click");
            GameController.Instance.ResumeGame();

            Close();
        }

        public void MainMenuBtnAction()
        {
            GlobalAudioManager.PlaySound("click");
            GameController.Instance.ResumeGame();
            GameController.Instance.LoadMainScene();

            GeneralActions.Instance.ShowAds();
            Close();
        }
    }
}
