/*
 * Gameplay phases, from loading the scene through playing to the end-game animation, screen and
 * story.
 */
namespace ParkingGame.Gameplay {
    public enum GameState {
        LoadingUnityScene,
        LoadingLevel,
        RestartingLevel,
        WaitingForPlayer,
        Playing,
        CheckingContinue,
        EndGameAnimation,
        EndGameScreen,
        EndGameStory
    }
}
