/*
 * Builds an entity whose constructor hands the new instance to InitializeEntity.
 */
namespace Serialization.Bootstrap {
    internal partial class ServiceBootstrap : EntityBase<EntityKey> {  

        public ServiceBootstrap () {
            InitializeEntity(this); 
        }

    }
}
