/*
 * Builds an Entity Framework ObjectContext whose mapping is compiled at run time from the types
 * behind its ObjectSet properties, not loaded from metadata files. The base constructor call runs
 * CreateConnection before the constructor body. The first call takes a lock, registers the type
 * argument of each ObjectSet<T> property with a DbModelBuilder, compiles the model and keeps the
 * resulting MetadataWorkspace in a static field. Every context after that reuses this workspace
 * and only gets a fresh store connection from the provider factory. The constructor body then
 * reads the model's single entity container name, which CreateObjectSet needs.
 */
using System;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.ModelConfiguration.Conventions;
using System.Linq;

namespace DBModel
{
    /// <summary>
    /// 資料模型: ObjectContext over the tables of schema.sql. The mapping is built code-first from
    /// the entity classes of this namespace (one ObjectSet property each), once per application.
    /// </summary>
    public partial class NORVIREXEntities : ObjectContext
    {
        /// <summary>
        /// Shared by every instance and by every connection string. It is built by the first
        /// CreateConnection call and never rebuilt, so a later connection string with a different
        /// provider still gets the model compiled for the first one.
        /// </summary>
        private static MetadataWorkspace _workspace;
        /// <summary>
        /// Guards only the one-time build of _workspace.
        /// </summary>
        private static readonly object _workspaceLock = new object();

        /// <summary>
        /// Uses the "NORVIREXEntities" connection string of the configuration.
        /// </summary>
        public NORVIREXEntities()
            : this(MyLibrary.ConfigExt.GetConnectionString("NORVIREXEntities"))
        {
        }

        /// <summary>
        /// connectionString is in Entity Framework's form: provider=...;provider connection string="..."
        /// (a metadata= part, as an .edmx site has it, is not needed and is ignored).
        /// </summary>
        public NORVIREXEntities(string connectionString)
            : base(CreateConnection(connectionString), true)
        {
            // This runs after the base constructor, so CreateConnection has already filled
            // _workspace. Single() throws if the conceptual model has no entity container or more
            // than one. Setting DefaultContainerName lets CreateObjectSet<T>() find the entity set
            // by type alone, without a container prefix.
            DefaultContainerName = _workspace.GetItems<EntityContainer>(DataSpace.CSpace).Single().Name;
        }

        private static EntityConnection CreateConnection(string connectionString)
        {
            // Only Provider and ProviderConnectionString are read from the parsed string, which is
            // why a metadata= part has no effect.
            var builder = new EntityConnectionStringBuilder(connectionString);
            // GetFactory throws if the provider invariant name, such as System.Data.SqlClient, is
            // not registered. The connection gets its string on the next line and is not opened
            // here.
            DbConnection storeConnection = DbProviderFactories.GetFactory(builder.Provider).CreateConnection();
            storeConnection.ConnectionString = builder.ProviderConnectionString;
            // Without the lock, two contexts created at the same time on a cold start could both
            // compile the model.
            lock (_workspaceLock)
            {
                if (_workspace == null)
                {
                    var modelBuilder = new DbModelBuilder();
                    // Keeps table names equal to class names, so actMain maps to table actMain
                    // rather than actMains.
                    modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();
                    // Without this convention an integer key is not treated as database-generated,
                    // so inserts send the key value that the entity holds. Code must set keys
                    // itself.
                    modelBuilder.Conventions.Remove<StoreGeneratedIdentityKeyConvention>();
                    // Public properties whose type is ObjectSet<> drive the registration. Adding a
                    // property below is enough to map a new entity, and removing one unmaps its
                    // type unless another mapped type references it.
                    foreach (var set in typeof(NORVIREXEntities).GetProperties()
                        .Where(p => p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(ObjectSet<>)))
                    {
                        // For ObjectSet<actMain>, GetGenericArguments()[0] is typeof(actMain).
                        modelBuilder.RegisterEntityType(set.PropertyType.GetGenericArguments()[0]);
                    }
                    // The model is compiled against the store connection so that the provider's
                    // metadata fits it. The temporary ObjectContext exists only to produce the
                    // MetadataWorkspace and is disposed right away.
                    using (var context = modelBuilder.Build(storeConnection).Compile().CreateObjectContext<ObjectContext>(storeConnection))
                    {
                        _workspace = context.MetadataWorkspace;
                    }
                }
            }
            // Passing true lets the EntityConnection dispose the store connection. The base(...,
            // true) call lets the context dispose the EntityConnection, so disposing the context
            // releases both.
            return new EntityConnection(_workspace, storeConnection, true);
        }

        /// <summary>
        /// Each get calls CreateObjectSet, so nothing is cached in a field. The property name also
        /// serves as the entity set name, because code-first names each set after its type.
        /// </summary>
        public ObjectSet<actMain> actMain { get { return CreateObjectSet<actMain>(); } }
        public ObjectSet<actPay> actPay { get { return CreateObjectSet<actPay>(); } }
        public ObjectSet<actPay1> actPay1 { get { return CreateObjectSet<actPay1>(); } }
        public ObjectSet<actPayeeDtl> actPayeeDtl { get { return CreateObjectSet<actPayeeDtl>(); } }
        public ObjectSet<actPayVisa> actPayVisa { get { return CreateObjectSet<actPayVisa>(); } }
        public ObjectSet<actPayVisa1> actPayVisa1 { get { return CreateObjectSet<actPayVisa1>(); } }
        public ObjectSet<actPlanApproval> actPlanApproval { get { return CreateObjectSet<actPlanApproval>(); } }
        public ObjectSet<actVisa> actVisa { get { return CreateObjectSet<actVisa>(); } }
        public ObjectSet<bgtBudget> bgtBudget { get { return CreateObjectSet<bgtBudget>(); } }
        public ObjectSet<bgtBudgetSet> bgtBudgetSet { get { return CreateObjectSet<bgtBudgetSet>(); } }
        public ObjectSet<bgtTrlBudget> bgtTrlBudget { get { return CreateObjectSet<bgtTrlBudget>(); } }
        public ObjectSet<bgtTrlBudgetSet> bgtTrlBudgetSet { get { return CreateObjectSet<bgtTrlBudgetSet>(); } }
        public ObjectSet<codActKidOutlayCode> codActKidOutlayCode { get { return CreateObjectSet<codActKidOutlayCode>(); } }
        public ObjectSet<codActPayeeKind> codActPayeeKind { get { return CreateObjectSet<codActPayeeKind>(); } }
        public ObjectSet<codDepartName> codDepartName { get { return CreateObjectSet<codDepartName>(); } }
        public ObjectSet<codDepBiz> codDepBiz { get { return CreateObjectSet<codDepBiz>(); } }
        public ObjectSet<codOutlayCode> codOutlayCode { get { return CreateObjectSet<codOutlayCode>(); } }
        public ObjectSet<codPlanCode> codPlanCode { get { return CreateObjectSet<codPlanCode>(); } }
        public ObjectSet<codRankName> codRankName { get { return CreateObjectSet<codRankName>(); } }
        public ObjectSet<codSubsidyCatName> codSubsidyCatName { get { return CreateObjectSet<codSubsidyCatName>(); } }
        public ObjectSet<codSubsidyOutlay> codSubsidyOutlay { get { return CreateObjectSet<codSubsidyOutlay>(); } }
        public ObjectSet<codTrlKind> codTrlKind { get { return CreateObjectSet<codTrlKind>(); } }
        public ObjectSet<codTrlMember> codTrlMember { get { return CreateObjectSet<codTrlMember>(); } }
        public ObjectSet<codTrlPlanCode> codTrlPlanCode { get { return CreateObjectSet<codTrlPlanCode>(); } }
        public ObjectSet<fileDetail> fileDetail { get { return CreateObjectSet<fileDetail>(); } }
        public ObjectSet<RelActTrlData> RelActTrlData { get { return CreateObjectSet<RelActTrlData>(); } }
        public ObjectSet<sysBaseUser> sysBaseUser { get { return CreateObjectSet<sysBaseUser>(); } }
        public ObjectSet<sysGroupData> sysGroupData { get { return CreateObjectSet<sysGroupData>(); } }
        public ObjectSet<sysMenuBase> sysMenuBase { get { return CreateObjectSet<sysMenuBase>(); } }
        public ObjectSet<sysUserPower> sysUserPower { get { return CreateObjectSet<sysUserPower>(); } }
        public ObjectSet<tsbApply> tsbApply { get { return CreateObjectSet<tsbApply>(); } }
        public ObjectSet<tsbApplyDtl> tsbApplyDtl { get { return CreateObjectSet<tsbApplyDtl>(); } }
        public ObjectSet<tsbCity> tsbCity { get { return CreateObjectSet<tsbCity>(); } }
        public ObjectSet<tsbCityArea> tsbCityArea { get { return CreateObjectSet<tsbCityArea>(); } }
        public ObjectSet<tsbDecide> tsbDecide { get { return CreateObjectSet<tsbDecide>(); } }
        public ObjectSet<tsbDecideDtl> tsbDecideDtl { get { return CreateObjectSet<tsbDecideDtl>(); } }
        public ObjectSet<tsbEstimate> tsbEstimate { get { return CreateObjectSet<tsbEstimate>(); } }
        public ObjectSet<tsbEstimateOverAgainst> tsbEstimateOverAgainst { get { return CreateObjectSet<tsbEstimateOverAgainst>(); } }
        public ObjectSet<tsbficEntrustPara> tsbficEntrustPara { get { return CreateObjectSet<tsbficEntrustPara>(); } }
        public ObjectSet<tsbficSubEntParaDtl> tsbficSubEntParaDtl { get { return CreateObjectSet<tsbficSubEntParaDtl>(); } }
        public ObjectSet<tsbficSubisdyPara> tsbficSubisdyPara { get { return CreateObjectSet<tsbficSubisdyPara>(); } }
        public ObjectSet<tsbInspect> tsbInspect { get { return CreateObjectSet<tsbInspect>(); } }
        public ObjectSet<tsbMemo> tsbMemo { get { return CreateObjectSet<tsbMemo>(); } }
        public ObjectSet<tsbOpenEstimateSetting> tsbOpenEstimateSetting { get { return CreateObjectSet<tsbOpenEstimateSetting>(); } }
        public ObjectSet<tsbPay> tsbPay { get { return CreateObjectSet<tsbPay>(); } }
        public ObjectSet<tsbPayDtl> tsbPayDtl { get { return CreateObjectSet<tsbPayDtl>(); } }
        public ObjectSet<tsbPayee> tsbPayee { get { return CreateObjectSet<tsbPayee>(); } }
        public ObjectSet<tsbPayeeProperty> tsbPayeeProperty { get { return CreateObjectSet<tsbPayeeProperty>(); } }
        public ObjectSet<tsbPayeeRole> tsbPayeeRole { get { return CreateObjectSet<tsbPayeeRole>(); } }
        public ObjectSet<tsbPayOffset> tsbPayOffset { get { return CreateObjectSet<tsbPayOffset>(); } }
        public ObjectSet<tsbPrePay> tsbPrePay { get { return CreateObjectSet<tsbPrePay>(); } }
        public ObjectSet<tsbPrePayDtl> tsbPrePayDtl { get { return CreateObjectSet<tsbPrePayDtl>(); } }
        public ObjectSet<tsbReceipt> tsbReceipt { get { return CreateObjectSet<tsbReceipt>(); } }
        public ObjectSet<tsbRptInputDataM> tsbRptInputDataM { get { return CreateObjectSet<tsbRptInputDataM>(); } }
        public ObjectSet<tsbTransfer> tsbTransfer { get { return CreateObjectSet<tsbTransfer>(); } }
        public ObjectSet<tsbUnfinishCause> tsbUnfinishCause { get { return CreateObjectSet<tsbUnfinishCause>(); } }
        /// <summary>
        /// The vw_ entries are mapped the same way as the tables above. The loop registers each one
        /// because of its ObjectSet property.
        /// </summary>
        public ObjectSet<vw_InspectData> vw_InspectData { get { return CreateObjectSet<vw_InspectData>(); } }
        public ObjectSet<vw_OTData> vw_OTData { get { return CreateObjectSet<vw_OTData>(); } }
        public ObjectSet<Z_TrlDataMain> Z_TrlDataMain { get { return CreateObjectSet<Z_TrlDataMain>(); } }
        /// <summary>
        /// This is the last ObjectSet property. Any new entity property added to the class takes
        /// part in the one-time model build automatically.
        /// </summary>
        public ObjectSet<ZTempActPayeeDtlSelect> ZTempActPayeeDtlSelect { get { return CreateObjectSet<ZTempActPayeeDtlSelect>(); } }
    }
}
