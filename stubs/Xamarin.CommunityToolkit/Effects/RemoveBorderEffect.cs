// Stand-in for Xamarin.CommunityToolkit.Effects.RemoveBorderEffect: the routing effect that hides an Entry's native underline.
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Effects
{
    public class RemoveBorderEffect : RoutingEffect
    {
        public RemoveBorderEffect()
            : base("Xamarin.CommunityToolkit.Effects.RemoveBorderEffect")
        {
        }
    }
}
