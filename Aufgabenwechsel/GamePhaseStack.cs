/*
 * Builds the ordered phases of one game and hands them out one at a time. CreatePhases clears the
 * stack and fills it by game mode. Because a stack is last-in-first-out, each builder pushes
 * phases in reverse of the order they will run. GetNextGamePhase pops them in run order, so both
 * peek methods see only phases that have not started yet.
 */
using System.Collections.Generic;

namespace LorroMex.Game
{
    class GamePhaseStack
    {
        private Stack<GamePhase> phases = new Stack<GamePhase>();

        public void CreatePhases(EsGameMode mode, int anzahlAufgaben, int anzahlTrainingsAufgaben, int numTasksBeforeHidingTheText, int numTasksBeforeHidingTheOrderHint, bool includeTraining)
        {
            // Clearing first makes a repeated call replace the previous game's phases; a mode not
            // listed in the switch leaves the stack empty.
            phases.Clear();
            switch (mode)
            {
                case EsGameMode.OnlyTaskA:
                    CreateTaskAGameStack(anzahlAufgaben, numTasksBeforeHidingTheText);
                    break;
                case EsGameMode.OnlyTaskB:
                    CreateTaskBGameStack(anzahlAufgaben, numTasksBeforeHidingTheText);
                    break;
                case EsGameMode.Alternate:
                    CreateAlternateTasksGameStack(anzahlAufgaben, anzahlTrainingsAufgaben, numTasksBeforeHidingTheText,
                        numTasksBeforeHidingTheOrderHint, includeTraining);
                    break;
                case EsGameMode.Mixed:
                    CreateMixedTasksGameStack(anzahlAufgaben, anzahlTrainingsAufgaben);
                    break;
            }
        }

        public GamePhase GetNextGamePhase()
        {
            if (phases.Count > 0)
                return phases.Pop();

            return null;
        }

        public GamePhase PeekFirstPhase()
        {
            if (phases.Count == 0)
                return null;

            return phases.Peek();
        }

        public GamePhase PeekLastPhase()
        {
            if (phases.Count == 0)
                return null;
            
            // ToArray lists a stack in pop order, so the final element is the bottom entry, which
            // is the phase that runs last.
            var stack = phases.ToArray();
            return stack[stack.Length - 1];
        }

        private void CreateMixedTasksGameStack(int anzahlAufgaben, int anzahlTrainingsAufgaben)
        {
            // wirklich gemischt: wir machen keine Trainings-Stages
            phases.Push(new GamePhase(EsGameMode.Mixed, false, anzahlAufgaben, 999, 0));
        }

        private void CreateAlternateTasksGameStack(int anzahlAufgaben, int anzahlTrainingsAufgaben,
            int numTasksBeforeHidingTheText, int numTasksBeforeHidingTheOrderHint, bool includeTraining)
        {
            // der eigentliche Teil des Trainings
            phases.Push(new GamePhase(EsGameMode.Alternate, false, anzahlAufgaben, numTasksBeforeHidingTheText,
                numTasksBeforeHidingTheOrderHint));

            // These are pushed after the alternating phase so they pop first. With training, the
            // run order is A-only training, then B-only training, then alternating. Each training
            // phase has anzahlTrainingsAufgaben tasks and an order hint count of 0.
            if (includeTraining && anzahlTrainingsAufgaben > 0)
            {
                // Trainingsphasen
                phases.Push(new GamePhase(EsGameMode.OnlyTaskB, true, anzahlTrainingsAufgaben, numTasksBeforeHidingTheText, 0));
                phases.Push(new GamePhase(EsGameMode.OnlyTaskA, true, anzahlTrainingsAufgaben, numTasksBeforeHidingTheText, 0));
            }
        }

        private void CreateTaskAGameStack(int anzahlAufgaben, int numTasksBeforeHidingTheText)
        {
            phases.Push(new GamePhase(EsGameMode.OnlyTaskA, false, anzahlAufgaben, numTasksBeforeHidingTheText, 0));
        }

        private void CreateTaskBGameStack(int anzahlAufgaben, int numTasksBeforeHidingTheText)
        {
            phases.Push(new GamePhase(EsGameMode.OnlyTaskB, false, anzahlAufgaben, numTasksBeforeHidingTheText, 0));
        }
    }
}
