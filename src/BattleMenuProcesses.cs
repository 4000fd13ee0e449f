/// <summary>
/// Per-command battle menu steps for attack, tool, magic, ability and strategy. Each Begin records
/// the party order; the tool, magic, ability and strategy steps prepare the shared
/// list-and-character window for that member, start their command menu state flow and move the
/// window forward. Attack moves forward only when monster selection can start. End just defers to
/// the base class.
/// </summary>
internal class BattleMenuAttackProcess : BattleMenuBaseProcess
{
	public BattleMenuAttackProcess(BattleMenuProcess outer)
		: base(outer)
	{
	}

	public void Begin(int order)
	{
		PartyOrder = order;
		// When monster selection cannot start, the window-move delegate is cleared instead of
		// called.
		if (Outer.CheckStartSelectMonster())
		{
			CallProcessMoveWindowDelegate(forward: true);
		}
		else
		{
			SetProcessMoveWindowDelegate(null);
		}
	}

	public override void End()
	{
		base.End();
	}
}
internal class BattleMenuToolProcess : BattleMenuBaseProcess
{
	public BattleMenuToolProcess(BattleMenuProcess outer)
		: base(outer)
	{
	}

	public void Begin(int order)
	{
		PartyOrder = order;
		// Prepares the shared window with this party member's tools before the tool menu flow
		// starts.
		GetCommandMenu().listAndCharWindow.InitCharacterToolSelect(PartyOrder);
		StateFlowBaseTemplate<BattleCommandMenuTool, BattleCommandMenuToolStatus>.Get().StartMenu();
		CallProcessMoveWindowDelegate(forward: true);
	}

	public override void End()
	{
		base.End();
	}
}
internal class BattleMenuMagicProcess : BattleMenuBaseProcess
{
	public BattleMenuMagicProcess(BattleMenuProcess outer)
		: base(outer)
	{
	}

	public void Begin(int order)
	{
		PartyOrder = order;
		// Same order as the tool step, using the magic list.
		GetCommandMenu().listAndCharWindow.InitCharacterMagicSelect(PartyOrder);
		StateFlowBaseTemplate<BattleCommandMenuMagic, BattleCommandMenuMagicStatus>.Get().StartMenu();
		CallProcessMoveWindowDelegate(forward: true);
	}

	public override void End()
	{
		base.End();
	}
}
internal class BattleMenuAbilityProcess : BattleMenuBaseProcess
{
	public BattleMenuAbilityProcess(BattleMenuProcess outer)
		: base(outer)
	{
	}

	public void Begin(int order)
	{
		PartyOrder = order;
		GetCommandMenu().listAndCharWindow.InitCharacterSkillSelect(PartyOrder);
		StateFlowBaseTemplate<BattleCommandMenuSkill, BattleCommandMenuSkillStatus>.Get().StartMenu();
		CallProcessMoveWindowDelegate(forward: true);
	}

	public override void End()
	{
		base.End();
	}
}
internal class BattleMenuStrategyProcess : BattleMenuBaseProcess
{
	public BattleMenuStrategyProcess(BattleMenuProcess outer)
		: base(outer)
	{
	}

	public void Begin(int order)
	{
		PartyOrder = order;
		// Uses the tactic already being entered for this member; if none is set, falls back to the
		// member's configured AI type converted to a battle tactic.
		BattleTactics operation = Outer.GetValidPlayerMovesInputing(PartyOrder).operation;
		if (operation == BattleTactics.BTACT_NONE)
		{
			PLAYER_AI_TYPE tacticsByOrder = GUIUtility.GetTacticsByOrder(PartyOrder);
			operation = BattleUtility.ConvertTacticsType(tacticsByOrder);
		}
		GetCommandMenu().listAndCharWindow.InitStrategySelect(PartyOrder, operation);
		StateFlowBaseTemplate<BattleCommandMenuStrategy, BattleCommandMenuStrategyStatus>.Get().StartMenu();
		CallProcessMoveWindowDelegate(forward: true);
	}

	public override void End()
	{
		base.End();
	}
}
