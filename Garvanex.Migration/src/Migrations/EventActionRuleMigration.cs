/*
 * Migrates an event-action rule through the plain Migration base, as a child of the
 * CentralServer.Server in ServerId. Seven more referenced resources are registered as dependencies
 * with false as their third argument. Its display texts are built from the migrations of four of
 * them (source, event, target and action), looked up in the shared MigrationResourceMap.
 */
using CentralServer;

namespace Garvanex.Migration.Migrations
{
  /// <inheritdoc/>
  public class EventActionRuleMigration : Migration<EventActionRule>
  {
    /// <inheritdoc />
    static EventActionRuleMigration()
    { 
      RegisterParent(x => x.ServerId, typeof(CentralServer.Server));

      RegisterDependency(x => x.ServerId, typeof(IResource));
      RegisterDependency(x => x.SourceId, typeof(IResource), false);
      RegisterDependency(x => x.TargetId, typeof(IResource), false);
      RegisterDependency(x => x.ActionId, typeof(IResource), false);
      RegisterDependency(x => x.EventId, typeof(IResource), false);
      RegisterDependency(x => x.ConditionId, typeof(IResource), false);
      RegisterDependency(x => x.ScheduleId, typeof(IResource), false);
      RegisterDependency(x => x.ActionParameterId, typeof(IResource), false);
    }

    /// <inheritdoc />
    public EventActionRuleMigration(EventActionRule source) : base(source)
    {
      IsVisible = true;
    }

    /// <inheritdoc />
    public override string GetSourceText()
    {
      // The TryGetValue results are ignored. A missing id leaves its variable null, and the ?.
      // below then renders that part as empty.
      Context.MigrationData.MigrationResourceMap.TryGetValue(Source.SourceId, out var sourceSource);
      Context.MigrationData.MigrationResourceMap.TryGetValue(Source.EventId, out var sourceEvent);
      Context.MigrationData.MigrationResourceMap.TryGetValue(Source.TargetId, out var sourceTarget);
      Context.MigrationData.MigrationResourceMap.TryGetValue(Source.ActionId, out var sourceAction);

      // Example: source "Camera 1", event "Motion", target "Relay", action "On" gives "Camera
      // 1.Motion -> Relay.On". A missing event and action gives "Camera 1. -> Relay.".
      return $"{sourceSource?.GetSourceText()}.{sourceEvent?.GetSourceText()} -> {sourceTarget?.GetSourceText()}.{sourceAction?.GetSourceText()}";
    }

    /// <inheritdoc />
    public override string GetTargetText()
    {
      // These are the same lookups as in GetSourceText, but each part is rendered with its
      // target-side text.
      Context.MigrationData.MigrationResourceMap.TryGetValue(Source.SourceId, out var sourceSource);
      Context.MigrationData.MigrationResourceMap.TryGetValue(Source.EventId, out var sourceEvent);
      Context.MigrationData.MigrationResourceMap.TryGetValue(Source.TargetId, out var sourceTarget);
      Context.MigrationData.MigrationResourceMap.TryGetValue(Source.ActionId, out var sourceAction);

      return $"{sourceSource?.GetTargetText()}.{sourceEvent?.GetTargetText()} -> {sourceTarget?.GetTargetText()}.{sourceAction?.GetTargetText()}";
    }

  }
}
