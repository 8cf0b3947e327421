/*
 * Loads the sequence catalogue of a game, runs the removal of wrong sequences and builds a
 * selector over it that keeps per-user state under "UsedSequences". BuildTask filters the
 * catalogue by the config and asks the selector for sequences until one lies in the filtered list.
 * It then draws random task versions until at least one step is out of order. SaveCurrentUserData
 * passes on to the selector's SaveUserState.
 */
using GallaRen.Config;
using GallaRen.Controls;
using GallaRen.Data;
using System;
using System.Linq;
using System.IO;


namespace LorroMex.Game
{
    public class SequenceTaskCreator
    {
        private FmGenericSelectorWithUserState<string, Sequence> selector;

        private readonly SequenceList sequenceList;
        private SequenceList filteredSequenceList;

        /// <summary>
        /// Ctor. of SequenceTaskCreator
        /// </summary>
        public SequenceTaskCreator(CsGameDefinition gameDefinition)
        {
            // The file name is fixed, and only the folder comes from the game definition.
            string seqSourcePath = Path.Combine(CsGameDefinitionPath.GetSystemGameDataPath(gameDefinition), "sequences.fm3Seq");
            sequenceList = SequenceList.Load(seqSourcePath);
            SequenceList.RemoveWrongSequences(sequenceList);

            selector = new FmGenericSelectorWithUserState<string, Sequence>(gameDefinition, "UsedSequences", sequenceList.Items);
        }

        public void SaveCurrentUserData()
        {
            if (selector != null)
                selector.SaveUserState();
        }

        public void BuildTask(CsUser user, int numEntries, out Sequence originalSequence, out Sequence taskSequence, GameConfig config)
        {
            if (config.UseSelectedSequences)
                filteredSequenceList = sequenceList.Filter(config.SelectedSequences);
            else
                filteredSequenceList = sequenceList.Filter(config.IncludeBereichTechnik, config.IncludeBereichHaushalt);

            do
            {
                // Sequence does not override Equals, so Contains below matches by reference
                // against the filtered list.
                originalSequence = selector.GetItem(user);
            }
            while (!filteredSequenceList.Items.Contains(originalSequence));

            int correctEntries;
            // A draw is kept only if Validate finds fewer correct steps than the task has, so the
            // player never gets a task that is already in order; with 8 steps, a draw where all 8
            // count as correct is thrown away.
            do
            {
                taskSequence = originalSequence.GetRandom(numEntries);
                SequenceValidator.Validate(taskSequence, originalSequence, out correctEntries);
            }
            while (correctEntries == taskSequence.Count);
        }

        public Sequence BuildTaskForHelp()
        {
            // The five entries are built in code rather than loaded from the file, and the Items
            // initializer adds them to the list created by the field initializer.
            return new Sequence(){ Id = "1", Title = "Zug fahren",  Items = { 
                new SequenceEntry("2", true, null, "Zum Bahnhof gehen"), 
                new SequenceEntry("1", true, null, "Fahrschein kaufen"), 
                new SequenceEntry("3", true, null, "In den Zug einsteigen"), 
                new SequenceEntry("4", true, null, "Auf freien Sitzplatz setzen"), 
                new SequenceEntry("5", true, null, "Am Zielbahnhof austeigen") } };
        }

    }
}
