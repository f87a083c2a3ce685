using System;
using System.Data.Entity;
using System.Linq;
using Domain.DTO;

namespace Domain.Implementation
{
    public static class AttributeTypeRepository
    {
        /// <summary>
        /// Returns null when no attribute type has this id; the context is disposed, so only
        /// MultiSelects is loaded.
        /// </summary>
        public static AttributeType GetById(int id)
        {
            using (var ctx = new DomainDbContext())
            {
                return ctx.AttributeTypes.Include(x => x.MultiSelects).FirstOrDefault(x => x.Id == id);
            }
        }

        /// <summary>
        /// Returns silently on invalid input, so callers cannot tell a rejected model from a saved
        /// one.
        /// </summary>
        public static void Add(AttributeType model)
        {
            // A null Name passes this check, since only the empty string is tested.
            if (model.Name == "" || model.MinRange > model.MaxRange || model.Type == 0)
            {
                return;
            }
            using (var ctx = new DomainDbContext())
            {
                ctx.AttributeTypes.Add(model);
                ctx.SaveChanges();
            }
    }

        /// <summary>
        /// Copies the editable fields onto the stored row; Type and Position are never changed
        /// here.
        /// </summary>
        public static void Update(AttributeType model)
        {
            // An Id of 0 marks an entity that was never saved, so there is nothing to update.
            if (model.Id == 0)
            {
                return;
            }
            using (var ctx = new DomainDbContext())
            {
                var attribute = ctx.AttributeTypes.Include(x => x.MultiSelects).FirstOrDefault(x => x.Id == model.Id);
                if (attribute == null)
                {
                    return;
                }
                attribute.MaxRange = model.MaxRange;
                attribute.MinRange = model.MinRange;
                attribute.Name = model.Name;
                attribute.Question = model.Question;
                // MultiSelects is loaded on the tracked entity: a choice the model holds that is
                // already saved is taken as its stored row, a new one is added, and the choices
                // left out lose their link.
                attribute.MultiSelects = model.MultiSelects?.Select(x => ctx.MultiSelects.Find(x.Id) ?? x).ToList();
                ctx.SaveChanges();
            }
        }
    }
}
