/*
 * Contract for a game-button container: it is filled from game definitions plus a shared context
 * menu, raises GameStarted with a definition, and can refresh or filter its buttons.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using GallaRen;
using GallaRen.Config;

namespace LorroMex
{
    //##################################################################################
    public delegate void GameStartedDelegate(CsGameDefinition gameDefinition);

    public interface IFmAllGameButtonsContainer
    {
        event GameStartedDelegate GameStarted;
        void PopulateGameContainer(List<CsGameDefinition> gameDefs, ContextMenuStrip contextMenu);
        void UpdateButtonStatus();
        void FilterKognitiveLeistungen(List<EsKognitiveLeistungen> selectedItems);
    }
}
