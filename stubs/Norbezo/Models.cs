// Stand-in for the maker's UI library (Norbezo, not available here): languages, directions and
// selection states.
namespace Norbezo.Models
{
    public enum ELanguage
    {
        FR,
        EN,
        ES,
        NL
    }

    public enum EDirection
    {
        Left,
        Right,
        Up,
        Down
    }

    public enum ESelectionState
    {
        NotSelected,
        Selected,
        HighlightedNoFocus
    }

    public static class EDirectionExtensions
    {
        /// <summary>
        /// Swaps the axes: Left and Up, Right and Down.
        /// </summary>
        public static EDirection ToVertical(this EDirection direction)
        {
            switch (direction)
            {
                case EDirection.Left:
                    return EDirection.Up;
                case EDirection.Right:
                    return EDirection.Down;
                case EDirection.Up:
                    return EDirection.Left;
                default:
                    return EDirection.Right;
            }
        }
    }
}
