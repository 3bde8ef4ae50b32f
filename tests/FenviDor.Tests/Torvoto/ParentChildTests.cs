using System;
using System.Collections.Generic;
using Torvoto.Core;
using Xunit;

namespace FenviDor.Tests.Torvoto
{
    public class ParentChildTests
    {
        private class Node : ChildBase
        {
            public readonly List<string> Events = new List<string>();

            public override void OnAttached(IParent parent)
            {
                Events.Add("attached");
            }

            public override void OnDetached(IParent parent)
            {
                Events.Add("detached");
            }
        }

        [Fact]
        public void KeepsBothLinksOnAddMoveAndRemove()
        {
            var first = new ParentBase();
            var second = new ParentBase();
            var node = new Node();

            first.AddChild(node);
            Assert.Same(first, node.Parent);
            Assert.Contains(node, first.Children);

            // Setting the parent moves the node: the old parent lets it go.
            node.Parent = second;
            Assert.Same(second, node.Parent);
            Assert.DoesNotContain(node, first.Children);
            Assert.Contains(node, second.Children);

            second.RemoveChild(node);
            Assert.Null(node.Parent);
            Assert.Empty(second.Children);
            Assert.Equal(new[] { "attached", "detached", "attached", "detached" }, node.Events);
        }

        [Fact]
        public void ClearingDetachesEveryChildAndANodeCannotHoldItself()
        {
            var parent = new ParentBase();
            var a = new Node();
            var b = new Node();
            parent.AddChild(a);
            parent.InsertChild(0, b);
            Assert.Same(b, parent.ChildAt(0));

            parent.ClearChildren();
            Assert.Equal(0, parent.ChildCount);
            Assert.Null(a.Parent);
            Assert.Null(b.Parent);

            Assert.Throws<InvalidOperationException>(() => parent.AddChild(parent));
        }

        [Fact]
        public void InsertingAChildAlreadyThereMovesIt()
        {
            var parent = new ParentBase();
            var a = new Node();
            var b = new Node();
            parent.AddChild(a);
            parent.AddChild(b);

            parent.InsertChild(0, b);
            Assert.Same(b, parent.ChildAt(0));
            Assert.Same(parent, b.Parent);
        }
    }
}
