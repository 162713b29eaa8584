/*
 * Holds a placed word answer: its grid position, its orientation and the word itself.
 */
namespace WordTown.Core
{
    public class WordAnswer
    {
        public int PosX;
        public int PosY;
        public WordOrientation Orientation;
        public string Answer;

        public bool Equal(WordAnswer InAnswer)
        {
            // Compares only the word text; position and orientation are ignored.
            return Answer == InAnswer.Answer;
        }

        public override string ToString()
        {
            return "(" + PosX + "," + PosY + ") ->" + Orientation + "<-" + Answer;
        }
    }
}
