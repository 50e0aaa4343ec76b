using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using Xunit;

namespace Tests
{
    public class DictionaryTests
    {
        /// <summary>
        /// One text of each class, read as the screens read them after the program has set the
        /// thread's culture (ViewerController.SetCurrentLanguage).
        /// </summary>
        private static readonly Func<string>[] Texts =
        {
            () => DictionaryAdv.Languages.GuiResource.ExportCurves,
            () => Dictionary.Languages.Messages.GuiResource.Warning,
            () => Dictionary.Languages.Process.GuiResource.RotateClockwise,
            () => Dictionary.Languages.Application.GuiResource.Save,
            () => Dictionary.Languages.Unit.GuiResource.mm,
        };

        private static string[] ReadUnder(string culture)
        {
            var previous = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
            try
            {
                return Texts.Select(text => text()).ToArray();
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = previous;
            }
        }

        [Fact]
        public void EveryTextClassFollowsTheChosenLanguage()
        {
            // German writes the units as English does, so the unit text changes only in Russian.
            Assert.Equal(new[] { "Export curves", "Warning", "Rotate clockwise", "Save", "mm" }, ReadUnder("en-GB"));
            Assert.Equal(new[] { "Kurven exportieren", "Warnung", "Im Uhrzeigersinn drehen", "Speichern", "mm" }, ReadUnder("de-DE"));
            Assert.Equal(new[] { "Экспортировать кривые", "Предупреждение", "Повернуть по часовой стрелке", "Сохранить", "мм" }, ReadUnder("ru-RU"));
        }
    }
}
