/*
 * Shows an ending type with the light and dark resource counts used.
 */
using Model;

namespace Presentation
{
    public interface IGameEndingView
    {
        void Show(GameEndingType endingType, int lightResourcesUsed, int darkResourcesUsed);
    }
}
