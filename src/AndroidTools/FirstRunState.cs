/*
 * First-run progress stages numbered 0 to 2, ending in FirstRunDone.
 */
namespace AndroidTools {
    internal enum FirstRunState {
        FirstRun = 0,
        FirstRunNotInGame = 1,
        FirstRunDone = 2
    }
}
