/*
 * Zenject calls Initialize at startup, and it creates one quadrant entity for each quadrant the
 * quadrant service lists.
 */
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Util;
using Zenject;

namespace RALVALOR.Game.Entities.Quadrant
{
    public class QuadrantEntityInitializer : IInitializable
    {
        private readonly QuadrantEntityFactory _factory;

        private readonly IQuadrantService _quadrantService;
        
        [Inject]
        public QuadrantEntityInitializer(QuadrantEntityFactory factory, IQuadrantService quadrantService)
        {
            _factory = factory;
            
            _quadrantService = quadrantService;
        }
        
        public void Initialize()
        {
            _quadrantService.Quadrants.ForEach(quadrant =>
            {
                // The returned entity is not kept; it lives on in the scene under the factory's
                // parent.
                _factory.Create(quadrant);
            });
        }
    }
}
