/*
 * Holds one current page in its own slot and other pages in a lazily created list. AddPage routes
 * a page by whether its runtime type is assignable to PropertyAccessor, and FindPage checks the
 * slot before the list.
 */
using System;
using System.Collections.Generic;
using Abstractions;
using Reflection.Accessors;

namespace PageCaching;

public class PageCache
{
    public class PageList : TypedList<IEventArgs>
    {
    }

    private object pages;

    private object currentPage;

    public virtual PropertyAccessor CurrentPage
    {
        get { return (PropertyAccessor)currentPage; }
        set { currentPage = value; }
    }

    public virtual IEventArgs FindPage(Type pageType)
    {
        // The slot wins over list entries, so a type matching both returns the slot's page.
        if (currentPage != null && pageType.IsAssignableFrom(currentPage.GetType()))
        {
            return (IEventArgs)currentPage;
        }
        if (pages == null)
        {
            pages = new PageList();
        }
        return ((TypedList<IEventArgs>)pages).FindAssignable(pageType);
    }

    public virtual PageCache AddPage(IEventArgs page)
    {
        if (page == null)
        {
            throw new ArgumentNullException();
        }
        Type type = page.GetType();
        // A second such page replaces the earlier one instead of being kept.
        if (typeof(PropertyAccessor).IsAssignableFrom(type))
        {
            currentPage = (PropertyAccessor)(object)page;
        }
        else
        {
            if (pages == null)
            {
                pages = new PageList();
            }
            ((List<IEventArgs>)pages).Add(page);
        }
        return this;
    }

    public virtual PageCache RemovePage(IEventArgs page)
    {
        // Only a reference match clears the slot; otherwise the first equal list entry, if any, is
        // removed.
        if (ReferenceEquals(page, currentPage))
        {
            currentPage = null;
        }
        else if (pages != null)
        {
            ((List<IEventArgs>)pages).Remove(page);
        }
        return this;
    }
}
