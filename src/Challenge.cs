using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// One "type" of game, TV Show or Counting Down.
/// </summary>

public enum CHALLENGE_TYPE { COUNTING, TV };

public enum TV_GUESS_TYPE {
    SANTA_HAT,
    RUDY_HAT,
    RED_NOZE,
    WAS_THERE,
    GUESS_TREE,
    /// <summary>
    /// Count must stay last because it equals the number of guess kinds, here 6.
    /// </summary>
    GUESS_LOC,
    Count
}

public interface IChallenge {
    CHALLENGE_TYPE ChallengeType();
    void StartChallenge();
    void ChallengePrep();
    CALTETIA_Element TheGuess();
    void Reveal();
    void Dispose();
}
