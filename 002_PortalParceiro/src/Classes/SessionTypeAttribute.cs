using System;

namespace PortalParceiro.Classes
{
    /// <summary>
    /// Tipo do valor que uma sessão (membro de Sessoes) aceita.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SessionTypeAttribute : Attribute
    {
        public SessionTypeAttribute(Type type)
        {
            Type = type;
        }

        public Type Type { get; private set; }
    }
}
