/*
 * Tests the catalogue in ServerDataExtensions that maps each CSObjectTypes value to info about its
 * class: CLR type, name, image, flags and an entity-map factory. It checks that the lookups by
 * enum, type and generic argument agree. It also builds an ObjectResult, turns it into a read-only
 * entity set and follows parent ids to find the server that owns a resource. The last assertions
 * cover id and response-code helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Xunit;

namespace Garvanex.Tests.Data
{
    public class CatalogueTests
    {
        [Fact]
        public void EveryObjectTypeWithInfo_MapsToItsClassAndBack()
        {
            // The catalogue holds 90 entries, keyed by CSObjectTypes.
            var infos = ServerDataExtensions.CsObjectInfoMapByCsObjectTypes;
            Assert.Equal(90, infos.Count);
            foreach (var info in infos.Values)
            {
                // Each entry must be found again by its CLR type, and the type and enum must
                // round-trip in both directions.
                Assert.Same(info, ServerDataExtensions.GetCsObjectInfo(info.Type));
                Assert.Equal(info.CsObjectType, ServerDataExtensions.GetCsObjectType(info.Type));
                Assert.Equal(info.Type, info.CsObjectType.GetObjectType());
                // For named entries other than the device-model wrapper, a new instance made with
                // the parameterless constructor must report the same ObjectType.
                if (info.Name != null && info.Type != typeof(DeviceModelWrapper))
                    Assert.Equal(info.CsObjectType, ((ICSObject)Activator.CreateInstance(info.Type)).ObjectType);
            }
            // only the wrapper's own type has no info: device models are listed under DeviceModel
            Assert.Equal(CSObjectTypes.DeviceModelWrapper, Assert.Single(Enum.GetValues(typeof(CSObjectTypes)).Cast<CSObjectTypes>(), x => !infos.ContainsKey(x)));
            // DeviceModel resolves to the wrapper class, which is why the wrapper enum value has
            // no entry of its own.
            Assert.Equal(typeof(DeviceModelWrapper), CSObjectTypes.DeviceModel.GetObjectType());
        }

        [Fact]
        public void Info_GivesNameImageAndFlags()
        {
            // A device channel is a resource that may be created new and lives in the config
            // database, and it is not a group.
            var channel = CSObjectTypes.DeviceChannel.GetCsObjectInfo();
            Assert.Equal(typeof(DeviceChannel), channel.Type);
            Assert.Equal("Device channel", channel.Name);
            Assert.Equal(ImageType.Channel, channel.ImageType);
            Assert.True(channel.IsResource && channel.IsNewAllowed && channel.IsConfigDb && !channel.IsGroup);
            // The entity map the info creates has an index on Title.
            Assert.NotNull(channel.CreateEntityMap().GetIndex("Title"));

            // SoftwareCounter is listed as Counter. The generic lookup and the
            // ResourceType.ПрограммныйСчетчик lookup return the same info instance.
            var counter = ServerDataExtensions.GetCsObjectInfo(typeof(SoftwareCounter));
            Assert.Equal(CSObjectTypes.Counter, counter.CsObjectType);
            Assert.Equal(CSObjectTypes.Counter, ServerDataExtensions.GetCsObjectType<SoftwareCounter>());
            Assert.Same(counter, ResourceType.ПрограммныйСчетчик.GetCsObjectInfo());

            var relation = CSObjectTypes.Relation.GetCsObjectInfo();
            Assert.False(relation.IsResource || relation.IsNewAllowed);
            Assert.True(CSObjectTypes.ServerStorage.GetCsObjectInfo().IsNewAllowed);
            Assert.True(CSObjectTypes.UserGroup.GetCsObjectInfo().IsGroup);
            Assert.False(CSObjectTypes.MapItem.GetCsObjectInfo().IsRequestSupported);
            // A Resource built for a type takes its image from that type's catalogue entry.
            Assert.Equal(ImageType.Channel, new Resource(CSObjectTypes.DeviceChannel) { Id = 5 }.GetImageType());
        }

        [Fact]
        public void ServerOfAResource_IsFoundThroughItsParents()
        {
            // The door (21) points to access-control config 20, which names server 7. Variable 22
            // is its own parent.
            var result = new ObjectResult();
            result.ListDictionary[CSObjectTypes.AccessControlConfig] = new List<AccessControlConfig> { new AccessControlConfig { Id = 20, Title = "ACS", ServerId = 7 } };
            result.ListDictionary[CSObjectTypes.DoorConfig] = new List<DoorConfig> { new DoorConfig { Id = 21, Title = "Door", AccessControlId = 20 } };
            result.ListDictionary[CSObjectTypes.Variable] = new List<Variable> { new Variable { Id = 22, Title = "Loop", ParentId = 22 } };
            // AddResources adds a Resource entry for each object. The door shows up as one at id
            // 21 with type НастройкаДвери.
            result.AddResources();
            var set = result.ToReadOnlyEntitySet();

            Assert.Equal(ResourceType.НастройкаДвери, set.GetItemOrDefault<Resource>(21).Type);
            // The server is found by walking from door 21 to AccessControlId 20 and then to
            // ServerId 7. The set method and the DoorConfig method give the same answer.
            Assert.True(set.TryGetServerId(21, out var serverId));
            Assert.Equal(7, serverId);
            Assert.True(set.GetItemOrDefault<DoorConfig>(21).TryGetServerId(set, out serverId));
            Assert.Equal(7, serverId);
            // The self-parented variable and the unknown id 99 both yield false.
            Assert.False(set.TryGetServerId(22, out serverId));
            Assert.False(set.TryGetServerId(99, out _));
            // An id taken from IdGenerator marks the object as new.
            Assert.True(new Device { Id = new IdGenerator().GetNextId() }.IsNew());
            // RETRY_REQUEST counts as neither error nor success, while -1 is an error.
            Assert.False(((int)Responses.RETRY_REQUEST).IsError() || ((int)Responses.RETRY_REQUEST).IsSuccess());
            Assert.True((-1).IsError());
        }
    }
}
