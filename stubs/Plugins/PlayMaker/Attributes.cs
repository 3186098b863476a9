// Replacement for the PlayMaker package: the action attributes the game's actions carry. They only
// describe an action for an editor, so they hold their values and nothing reads them.
using System;

namespace HutongGames.PlayMaker
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActionCategoryAttribute : Attribute
    {
        private readonly string m_category;

        public ActionCategoryAttribute(string category)
        {
            m_category = category;
        }

        public string Category
        {
            get { return m_category; }
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class TooltipAttribute : Attribute
    {
        private readonly string m_text;

        public TooltipAttribute(string text)
        {
            m_text = text;
        }

        public string Text
        {
            get { return m_text; }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RequiredFieldAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class CheckForComponentAttribute : Attribute
    {
        private readonly Type m_type;

        public CheckForComponentAttribute(Type type)
        {
            m_type = type;
        }

        public Type Type
        {
            get { return m_type; }
        }
    }
}
