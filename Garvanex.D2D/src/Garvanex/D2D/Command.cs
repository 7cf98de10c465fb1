/*
 * Describes one editor context-menu entry by id, caption and enabled state. The two factory
 * methods build the add-point and remove-point entries with fixed Russian captions.
 */
namespace Garvanex.D2D
{
    /// <summary>
    /// Команда контекстного меню редактора.
    /// </summary>
    public class Command
    {
        /// <summary>
        /// The factory methods use these ids, so a chosen command can be matched by Id instead of
        /// by its caption.
        /// </summary>
        public const string IdAddPoint = "AddPoint";
        public const string IdRemovePoint = "RemovePoint";

        public Command(string id, string text, bool isEnabled)
        {
            Id = id;
            Text = text;
            IsEnabled = isEnabled;
        }

        public string Id { get; }

        public string Text { get; }

        public bool IsEnabled { get; }

        public static Command CreateAddPointCommand(bool isEnabled)
        {
            return new Command(IdAddPoint, "Добавить точку", isEnabled);
        }

        public static Command CreateRemovePointCommand(bool isEnabled)
        {
            return new Command(IdRemovePoint, "Удалить точку", isEnabled);
        }
    }
}
