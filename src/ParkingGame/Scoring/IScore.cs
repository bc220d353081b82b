/*
 * Score contract: a settable final score and highscore and first flags, read-only star and time
 * results, and four Calculate methods for points, star limit, star count and time score.
 */
using ParkingGame.GameConfiguration;

namespace ParkingGame.Scoring {
    public interface IScore {
        int finalScore { get; set; }

        bool isHighscore { get; set; }

        bool isFirst { get; set; }

        bool AllStars {
            get;
        }

        int StarCount {
            get;
        }

        float ScoredTime {
            get;
        }

        void CalculatePoints();
        float CalculateStarsLimit();
        int CalculateStarsCount();
        int CalculateTimeScore();
    }
}
