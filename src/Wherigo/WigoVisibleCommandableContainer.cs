/*
 * Adds a collection of commands to a visible container; the container owns the commands and
 * carries them through validation, removal, saving and Lua export. In the content phase, each
 * command is declared as a Wherigo.ZCommand entry in one Commands table set on the container. Only
 * after that table is set does each command export its own content. The extended-content and
 * functions phases pass straight through to each command.
 */
using System.Collections.Generic;
using LorroRex.Urwigo.Wherigo.Actions;
using LorroRex.Serialization;
using LorroRex.LuaParser.Dom;

namespace LorroRex.Urwigo.Wherigo
{
    /// <summary>
    /// Represents a WigoVisibleContainer with commands
    /// </summary>
    public abstract class WigoVisibleCommandableContainer : WigoVisibleContainer, IWigoCommandable
    {
        /// <summary>
        /// Creates a new instance of WigoVisibleCommandableContainer
        /// </summary>
        public WigoVisibleCommandableContainer()
        {
            // The collection is given this container as its owner when constructed.
            m_commands = new WigoCommandCollection(this);
        }

        /// <summary>
        /// Gets the collection of the commands.
        /// </summary>
        public WigoCommandCollection Commands
        {
            get { return m_commands; }
        }

        private WigoCommandCollection m_commands;

        public override void Validate(WigoValidationContext context)
        {
            base.Validate(context);
            m_commands.Validate(context);
        }

        protected override void OnRemoved()
        {
            // Commands are removed from the end, one at a time, before the base removal runs. The
            // loop relies on each Remove taking the command out of the collection.
            while (m_commands.Count != 0)
                m_commands[m_commands.Count - 1].Remove();
            base.OnRemoved();
        }

        /// <summary>
        /// Protected helpers for derived classes to call from their own XWrite and XRead; nothing
        /// here calls them. XReadCommands appends to any commands already present.
        /// </summary>
        protected void XWriteCommands(XSerializationInfo info)
        {
            info.AddValues("Commands", m_commands);
        }
        protected void XReadCommands(XSerializationInfo info)
        {
            m_commands.AddRange(info.GetValues("Commands"));
        }

        public override void LuaExport(WigoLuaExportPhase phase, WigoLuaExportContext context)
        {
            base.LuaExport(phase, context);

            switch (phase)
            {
                case WigoLuaExportPhase.Content:
                    {
                        var commandsExpression = new LuaTableConstructorExpression();

                        foreach (WigoCommand command in this.Commands)
                        {
                            LuaTableConstructorExpression commandDeclaration = new LuaTableConstructorExpression();
                            // The command's declaration phase runs first. Its fields then fill the
                            // table passed to Wherigo.ZCommand, which is stored under the
                            // command's exported name.
                            command.LuaExport(WigoLuaExportPhase.Declaration, context);
                            command.GetLuaTableFields(context, commandDeclaration);
                            commandsExpression.Fields.Add(
                                context.GetName(command),
                                new LuaFunctionCallExpression(
                                    new LuaMemberExpression(
                                        new LuaName("Wherigo"),
                                        new LuaName("ZCommand")
                                        ), null,
                                    commandDeclaration)
                                    );
                        }
                        context.AddSetProperty(this, "Commands", commandsExpression);
                        // Each command's content export runs only after AddSetProperty has been
                        // called for Commands.
                        foreach (WigoCommand command in this.Commands)
                        {
                            command.LuaExport(WigoLuaExportPhase.Content, context);
                        }
                    }
                    break;

                case WigoLuaExportPhase.ExtendedContent:
                    foreach (WigoCommand command in this.Commands)
                    {
                        command.LuaExport(WigoLuaExportPhase.ExtendedContent, context);
                    }
                    break;

                case WigoLuaExportPhase.Functions:
                    foreach (WigoCommand command in this.Commands)
                    {
                        command.LuaExport(WigoLuaExportPhase.Functions, context);
                    }
                    break;
            }
        }
    }
}
