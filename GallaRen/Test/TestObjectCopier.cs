/*
 * Checks that FmCopyObjectProperties.Copy moves the preference flags from one CsUser to another
 * but leaves Id, Name, Password and the two daily-program properties alone. RunTest calls
 * RunTest1, which reports any mismatch through ti.LogError. PrepareTest and CleanTest are empty
 * because the test keeps no state between calls.
 */
using LorroMex.Helper;
using GallaRen.Data;
using GallaRen.Data.SharedAssets;

namespace GallaRen.Test
{
    class TestObjectCopier : ITest
    {
        /// <summary>
        ///     Überschriebene Ausführmethode von ITest zum Starten des Tests.
        ///     In dieser Methode müssen vor allem alle Teilbereiche des Tests angestoßen werden.
        /// </summary>
        public void RunTest(TestInfraStructure ti)
        {
            // Each call builds fresh users, so the second pass repeats the same check
            // independently.
            this.RunTest1(ti);
            this.RunTest1(ti);
        }

        private void RunTest1(TestInfraStructure ti)
        {
            // Every flag here is false and every string differs from the source, so any copied
            // value shows up as a change.
            CsUser userToBeCopiedTo = new CsUser() { Id = "destinationUserId", Name = "destinationUserName", AnredeMitDu = false, AnwenderWillSprachkommentare = false, AnwenderWillKomentareInTextform = false, AnwenderWillHilfeInTextform = false, AnwenderWillFeedbackBeiLevelwechsel = false, Tagesprogramm = null, ErfüllteTagesprogramme = null, Password = "destinationPassword" };
            CsUser userToBeCopied = new CsUser() { Id = "sourceUserId", Name = "sourceUserName", AnredeMitDu = true, AnwenderWillSprachkommentare = true, AnwenderWillKomentareInTextform = true, AnwenderWillHilfeInTextform = true, AnwenderWillFeedbackBeiLevelwechsel = true, Password = "sourcePassword" };

            // The checks below treat the first argument as the destination and the second as the
            // source.
            FmCopyObjectProperties.Copy(userToBeCopiedTo, userToBeCopied);

            // The flags started false against true, so equal values mean they were copied.
            if (userToBeCopiedTo.AnredeMitDu != userToBeCopied.AnredeMitDu
                || userToBeCopiedTo.AnwenderWillSprachkommentare != userToBeCopied.AnwenderWillSprachkommentare
                || userToBeCopiedTo.AnwenderWillKomentareInTextform != userToBeCopied.AnwenderWillKomentareInTextform
                || userToBeCopiedTo.AnwenderWillHilfeInTextform != userToBeCopied.AnwenderWillHilfeInTextform
                || userToBeCopiedTo.AnwenderWillFeedbackBeiLevelwechsel != userToBeCopied.AnwenderWillFeedbackBeiLevelwechsel)
            {
                ti.LogError(this, "Es wurden nicht alle Properties kopiert!");
            }

            // Id, Name and Password started with distinct strings and the daily-program fields
            // started null, so a match or a non-null value means a locked property was
            // overwritten.
            if (userToBeCopiedTo.Id == userToBeCopied.Id
                || userToBeCopiedTo.Name == userToBeCopied.Name
                || userToBeCopiedTo.Tagesprogramm != null
                || userToBeCopiedTo.ErfüllteTagesprogramme != null
                || userToBeCopiedTo.Password == userToBeCopied.Password)
            {
                ti.LogError(this, "Es wurden auch gesperrte Properties kopiert!");
            }
        }


        public void PrepareTest(TestInfraStructure ti)
        {
        }

        public void CleanTest(TestInfraStructure ti)
        {
        }

        public string TestName
        {
            get { return "Objekt-Kopierfunktion"; }
        }
    }
}
