/*
 * Checks how each EntityData reaches its EntityView. The first test pairs the game state's
 * entities with the views on named scene objects and expects the link to run both ways. The second
 * subclasses EntityData to choose the view id and resource path, then reads what GetView writes to
 * standard error.
 */
using System.IO;
using RALNEZO;
using UnityEngine;
using Xunit;

public class EntityTests : SceneTest
{
    [Fact]
    public void EveryEntityBindsItsViewFromTheScene()
    {
        GameState state = GameManager.Instance.gameState;
        var bindings = new (EntityData entity, EntityView view)[]
        {
            (state.ball, Find<BallView>("Ball")),
            (state.goal, Find<GoalView>("Goal")),
            (state.goalkeeper, Find<GoalkeeperView>("Goalkeeper")),
            (state.stadium, Find<StadiumView>("Stadium")),
            (state.adPanels, Find<AdPanelGroupView>("AdPanels")),
        };

        foreach (var (entity, view) in bindings)
        {
            Assert.Same(view, entity.View);
            Assert.Same(entity, view.Data);
        }
    }

    class NamedEntity : EntityData
    {
        readonly string id;
        readonly string path;

        public NamedEntity(string id, string path)
        {
            this.id = id;
            this.path = path;
        }

        public override string ViewId => id;

        public override string ViewResourcePath => path;

        public EntityView LoadView()
        {
            return GetView();
        }
    }

    [Fact]
    public void AViewIdWithoutItsPrefabLogsAnErrorAndGivesNoView()
    {
        // Standard error is swapped for a buffer and put back in finally, so it is restored even
        // when an assertion fails.
        TextWriter console = System.Console.Error;
        var log = new StringWriter();
        System.Console.SetError(log);
        try
        {
            Assert.Null(new NamedEntity("Target", "Views").LoadView());
            Assert.Null(new NamedEntity("Target", "").LoadView());
            Assert.Null(new NamedEntity("", "Views").LoadView());
        }
        finally
        {
            System.Console.SetError(console);
        }

        // The expected lines show the path joined as path/id, the id alone when the path is empty,
        // and a warning instead of an error for an empty id.
        string[] lines = log.ToString().Trim().Split('\n');
        Assert.Equal(new[] { "Error: Prefab not found: Views/Target", "Error: Prefab not found: Target", "Warning: View id is empty!" },
            System.Array.ConvertAll(lines, l => l.Trim()));
    }
}
